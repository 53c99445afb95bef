/*
 * Routes random-number requests through a swappable IRandomManager set by Init, so callers never
 * depend on a specific generator.
 */
namespace RentaBex.Common.Plugin.Manager.Random
{
    public class RandomManager
    {
        /// <summary>
        /// Every method below dereferences this field, so Init must run before any call.
        /// </summary>
        public static IRandomManager InternalRandomManager;

        public static void Init(IRandomManager internalRandomManager)
        {
            InternalRandomManager = internalRandomManager;
        }

        public static int GetSeed()
        {
            return InternalRandomManager.GetSeed();
        }

        public static void SetSeed(int seed)
        {
            InternalRandomManager.SetSeed(seed);
        }

        public static float GetValue()
        {
            return InternalRandomManager.GetValue();
        }

        public static int GetValue(int min, int max)
        {
            return InternalRandomManager.GetValue(min, max);
        }
    }
}
