/*
 * A swappable random-number source behind RandomManager.
 */
namespace RentaBex.Common.Plugin.Manager.Random
{
    public interface IRandomManager
    {
        int GetSeed();

        void SetSeed(int seed);

        float GetValue();

        int GetValue(int min, int max);
    }
}
