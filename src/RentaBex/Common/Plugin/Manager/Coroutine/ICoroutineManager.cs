/*
 * Something that can run a coroutine for code that has no MonoBehaviour of its own.
 */
using System.Collections;

namespace RentaBex.Common.Plugin.Manager.Coroutine
{
    public interface ICoroutineManager
    {
        void StartCoroutine(IEnumerator coroutine);
    }
}
