/*
 * Queues actions raised on socket and web threads and runs them on the main thread. The first use
 * of Instance adds an EventManagerUpdater object, whose Update empties the queue once per frame,
 * in the order the actions were queued.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RentaBex.Common.Plugin.Manager.Event
{
    public class EventManager : IEventManager
    {
        private static EventManager _instance;
        private static readonly object _lock = new object();

        private readonly Queue<Action> _queue = new Queue<Action>();

        public static EventManager Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new EventManager();
                        GameObject updater = new GameObject("EventManagerUpdater");
                        updater.AddComponent<EventManagerUpdater>();
                        UnityEngine.Object.DontDestroyOnLoad(updater);
                    }
                    return _instance;
                }
            }
        }

        public void QueueEvent(Action action)
        {
            if (action == null)
            {
                return;
            }
            lock (_queue)
            {
                _queue.Enqueue(action);
            }
        }

        public void QueueEvent<T>(Action<T> action, T parameter)
        {
            if (action != null)
            {
                QueueEvent(() => action(parameter));
            }
        }

        public void QueueEvent<T, T2>(Action<T, T2> action, T parameter1, T2 parameter2)
        {
            if (action != null)
            {
                QueueEvent(() => action(parameter1, parameter2));
            }
        }

        /// <summary>
        /// Runs the actions queued before this call; actions they queue wait for the next frame.
        /// </summary>
        public void ProcessEvents()
        {
            Action[] actions;
            lock (_queue)
            {
                actions = _queue.ToArray();
                _queue.Clear();
            }
            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
