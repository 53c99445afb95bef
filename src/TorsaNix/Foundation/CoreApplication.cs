/*
 * Application-wide component of the plugins: runs their coroutines and gives them the main-thread
 * event queue and the analytics manager. The first use of Instance finds it in the scene or creates
 * it on a new object kept across scenes; the analytics manager is added to the same object.
 */
using RentaBex.Common.Plugin.Manager.Event;
using RentaBex.CrossPromo.Plugin.Manager;
using UnityEngine;

namespace TorsaNix.Foundation
{
    public class CoreApplication : MonoBehaviour
    {
        private static CoreApplication _instance;

        private AnalyticsManager _analyticsManager;

        public static CoreApplication Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = (CoreApplication)FindObjectOfType(typeof(CoreApplication));
                    if (_instance == null)
                    {
                        GameObject go = new GameObject("CoreApplication");
                        DontDestroyOnLoad(go);
                        _instance = go.AddComponent<CoreApplication>();
                    }
                }
                return _instance;
            }
        }

        public IEventManager EventManager
        {
            get { return RentaBex.Common.Plugin.Manager.Event.EventManager.Instance; }
        }

        public AnalyticsManager AnalyticsManager
        {
            get
            {
                if (_analyticsManager == null)
                {
                    _analyticsManager = GetComponent<AnalyticsManager>();
                    if (_analyticsManager == null)
                    {
                        _analyticsManager = gameObject.AddComponent<AnalyticsManager>();
                    }
                }
                return _analyticsManager;
            }
        }
    }
}
