/*
 * Registers itself as CoroutineManager's runner whenever it is enabled, so shared coroutines run
 * on this component.
 */
using System.Collections;
using UnityEngine;

namespace RentaBex.Common.Plugin.Manager.Coroutine
{
    public class CoroutineManagerUnity : MonoBehaviour, ICoroutineManager
    {
        private void OnEnable()
        {
            CoroutineManager.Init(this);
        }

        public void StartCoroutine(IEnumerator coroutine)
        {
            base.StartCoroutine(coroutine);
        }
    }
}
