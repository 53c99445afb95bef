/*
 * Marks the online logic pieces that work on a server connection and its persistence.
 */
namespace RentaBex.WelviNor.Plugin.Logic
{
    public interface ILogic
    {
    }
}
