// Stand-in for the engine's events: UnityEventBase (inspector listeners and listeners added by code).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private PersistentCallGroup m_PersistentCalls = new PersistentCallGroup();
        private readonly List<Delegate> m_Listeners = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            m_Listeners.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            int i = m_Listeners.LastIndexOf(call);
            if (i >= 0)
            {
                m_Listeners.RemoveAt(i);
            }
        }

        // Inspector listeners first, then the ones added by code, in the order they were added.
        protected void InvokeAll(params object[] args)
        {
            if (m_PersistentCalls != null)
            {
                foreach (PersistentCall call in m_PersistentCalls.m_Calls.ToArray())
                {
                    call.Invoke(args);
                }
            }
            foreach (Delegate call in m_Listeners.ToArray())
            {
                Call(() => call.DynamicInvoke(args));
            }
        }

        // Runs a listener; its exception reaches the caller as itself, as a direct call would.
        internal static void Call(Action call)
        {
            try
            {
                call();
            }
            catch (System.Reflection.TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
