/*
 * Lets code without a MonoBehaviour start coroutines by forwarding them to the runner last passed
 * to Init.
 */
using System.Collections;

namespace RentaBex.Common.Plugin.Manager.Coroutine
{
    public static class CoroutineManager
    {
        private static ICoroutineManager _internalCoroutineManager;

        public static void Init(ICoroutineManager internalCoroutineManager)
        {
            _internalCoroutineManager = internalCoroutineManager;
        }

        /// <summary>
        /// Init must run first, because calling this while the field is still null throws.
        /// </summary>
        public static void StartCoroutine(IEnumerator coroutine)
        {
            _internalCoroutineManager.StartCoroutine(coroutine);
        }
    }
}
