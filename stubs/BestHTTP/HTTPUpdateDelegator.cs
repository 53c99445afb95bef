// Stand-in for BestHTTP: HTTPUpdateDelegator, a hidden object whose Update hands finished requests to the main thread.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace BestHTTP
{
    /// <summary>
    /// Update here only runs queued request callbacks, while the library's delegator also drives
    /// HTTPManager's own update and its quit handling.
    /// </summary>
    public class HTTPUpdateDelegator : MonoBehaviour
    {
        private static HTTPUpdateDelegator s_instance;
        private static readonly ConcurrentQueue<Action> s_finished = new ConcurrentQueue<Action>();

        internal static void CheckInstance()
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("HTTP Update Delegator");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<HTTPUpdateDelegator>();
            }
        }

        internal static void Enqueue(Action action)
        {
            s_finished.Enqueue(action);
        }

        private void Update()
        {
            Action action;
            while (s_finished.TryDequeue(out action))
            {
                action();
            }
        }
    }
}
