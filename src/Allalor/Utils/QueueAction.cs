/*
 * Runs queued callbacks one at a time. Each entry pairs an Action<object, Action> with an argument
 * stored at the same index in a parallel list. UpdateQueue, called repeatedly by the owner, starts
 * the head entry and passes CurrentActionEnded as its completion callback. The entry is removed
 * only when that callback fires, so the next UpdateQueue call starts the following one. Dispose
 * clears and drops both lists and stops further updates.
 */
using System;
using System.Collections.Generic;

namespace Allalor.Utils
{
    public class QueueAction : IDisposable
    {
        private List<Action<object, Action>> m_Actions = null;
        private List<object> m_ArgActions = null;
        private bool m_RunUpdate = false;
        private bool m_ActionIsRunning = false;

        public QueueAction()
        {
            m_Actions = new List<Action<object, Action>>();
            m_ArgActions = new List<object>();
            m_RunUpdate = true;
        }

        public QueueAction(List<Action<object, Action>> aActions, List<object> aArgActions)
        {
            m_Actions = aActions;
            m_ArgActions = aArgActions;
            m_RunUpdate = true;
        }

        public void Dispose()
        {
            CleanActions();

            m_Actions  = null;
            m_ArgActions = null;

            m_RunUpdate = false;
        }

        public void CleanActions()
        {
            m_Actions.Clear();
            m_ArgActions.Clear();
        }

        public void UpdateQueue()
        {
            if (!m_RunUpdate)
                return;

            if (m_ActionIsRunning) { return; }

            if (m_Actions.Count <= 0) { return; }

            m_ActionIsRunning = true;
            // The argument comes from m_ArgActions[0], so the argument list must stay aligned with
            // the action list. AddActions depends on the caller passing lists of equal length.
            m_Actions[0].SafeInvoke(m_ArgActions[0], CurrentActionEnded);
        }

        private void CurrentActionEnded()
        {
            // After Dispose both lists are null, so a late completion only clears the running
            // flag.
            if (m_Actions == null || m_ArgActions == null)
            {
                m_ActionIsRunning = false;
                return;
            }

            if (m_Actions.Count > 0)
            {
                m_Actions.RemoveAt(0);
            }

            if (m_ArgActions.Count > 0)
            {
                m_ArgActions.RemoveAt(0);
            }

            m_ActionIsRunning = false;
        }

        public void AddAction(Action<object, Action> aMethodeToCall, object ArgOfMethode)
        {
            m_Actions.Add(aMethodeToCall);
            m_ArgActions.Add(ArgOfMethode);
        }

        public void AddActions(List<Action<object, Action>> aActions, List<object> aArgActions)
        {
            m_Actions.AddRange(aActions);
            m_ArgActions.AddRange(aArgActions);
        }

    }
}
