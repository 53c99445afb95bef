/*
 * Implements IRandomManager over Unity's global Random state, so seeding here also affects every
 * other UnityEngine.Random user.
 */
using UnityEngine;

namespace RentaBex.Common.Plugin.Manager.Random
{
    using Random = UnityEngine.Random;
    public class RandomManagerUnity : IRandomManager
    {
        public int GetSeed()
        {
            return Random.seed;
        }

        public void SetSeed(int seed)
        {
            Random.seed = seed;
            Random.seed = seed;
        }

        public float GetValue()
        {
            return Random.value;
        }

        /// <summary>
        /// Integer Range excludes max: GetValue(1, 7) yields 1 through 6.
        /// </summary>
        public int GetValue(int min, int max)
        {
            return Random.Range(min, max);
        }
    }
}
