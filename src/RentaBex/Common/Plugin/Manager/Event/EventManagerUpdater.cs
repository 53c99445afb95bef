/*
 * Component that runs EventManager's queue every frame on the main thread.
 */
using UnityEngine;

namespace RentaBex.Common.Plugin.Manager.Event
{
    public class EventManagerUpdater : MonoBehaviour
    {
        private void Update()
        {
            EventManager.Instance.ProcessEvents();
        }
    }
}
