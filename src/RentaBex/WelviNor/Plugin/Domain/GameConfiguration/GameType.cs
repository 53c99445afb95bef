/*
 * Declares the GameType enum, which has no named values.
 */
namespace RentaBex.WelviNor.Plugin.Domain.GameConfiguration
{
    public enum GameType
    {
    }
}
