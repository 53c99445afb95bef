/*
 * Sends commands and reports to listeners that are held only by weak references, in the order they
 * registered. Unregister nulls a listener's slot and marks its list dirty instead of removing it.
 * A broadcast then keeps walking stable indices even if a listener unregisters during a callback.
 * Compaction runs at the start of the next broadcast, and only when no broadcast of that kind is
 * still running. Per-kind depth counters cap re-entrant broadcasts, and the debug tracking calls
 * exist only in editor builds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace Allalor.Firebird.Dispatch
{
    /// <summary>
    /// Entry point to the Firebird event system. It is responsible to listening to Commands and Reports from its 
    /// listeners and send those events to the other part of the applications.
    /// </summary>
    public class Dispatcher : MonoBehaviour
    {
        [SerializeField]
        private string m_InstanceName = "Dispatcher";

        /// <summary>
        /// A limit of 16 allows 16 nested broadcasts of one kind; the 17th throws.
        /// </summary>
        [SerializeField]
        private int m_MaximumStackAllowed = 16;

        [SerializeField]
        private bool m_IsDebug;

        /// <summary>
        /// Weak references do not keep a listener alive, so a listener must be referenced elsewhere
        /// and drops out once it is collected.
        /// </summary>
        private readonly List<WeakReference> m_CommandsListeners = new List<WeakReference>(16);

        private readonly List<WeakReference> m_ReportsListeners = new List<WeakReference>(16);

        private bool m_IsCommandsListDirty;

        private bool m_IsReportsListDirty;

        /// <summary>
        /// Counts how many BroadcastCommand calls are running on the stack; it is 0 between
        /// broadcasts.
        /// </summary>
        private int m_CommandsStackDepth;

        private int m_ReportsStackDepth;

        private DispatcherRecorder m_Recorder;

        public void BroadcastCommand(EDispatchId aDispatchId, params object[] aParameters)
        {
            // The cast makes this call the object overload; without it, the call would pick this
            // params overload again and recurse. Listeners then receive the whole object[] as
            // Parameter.
            BroadcastCommand(aDispatchId, (object)aParameters);
        }

        public void BroadcastCommand(EDispatchId aDispatchId, object aParameter = null)
        {
            // Runs before the depth is raised, so compaction happens only on an outermost
            // broadcast.
            CheckForCommandsCleanup();

            // A listener that broadcasts from its callback raises the depth again; with a limit of
            // 16, the outermost call is depth 1 and the 17th nested call throws.
            m_CommandsStackDepth++;
            // The depth comes down again even when the limit throws or a listener does.
            try
            {
                if (m_CommandsStackDepth > m_MaximumStackAllowed)
                {
                    throw new InvalidOperationException(
                        string.Format("Depth of commands stack reached {0}.", m_MaximumStackAllowed));
                }

                // A nested broadcast unpools a different instance, because this one is out of the pool
                // until the loop ends.
                var command = Dispatch.Unpool(aDispatchId, EDispatchType.COMMAND, aParameter);
                // The count is captured once, so listeners appended during this broadcast are not
                // called until the next one.
                for (int i = 0, count = m_CommandsListeners.Count; i < count; i++)
                {
                    var listenerWeakRef = m_CommandsListeners[i];
                    // A null slot marks an unregistered listener, and a dead reference marks one that
                    // was garbage collected.
                    if (listenerWeakRef == null || !listenerWeakRef.IsAlive) 
                        continue;

                    // This is logged once per live listener, so a broadcast with no live listeners
                    // leaves no trace.
                    TrackDispatch(command);

                    var commandTarget = (ICommandDispatchListener)listenerWeakRef.Target;
                    TrackTarget(commandTarget, command);
                    commandTarget.OnCommandReceived(command);
                }
                Dispatch.Pool(command);
            }
            finally
            {
                m_CommandsStackDepth--;
            }
        }

        public void BroadcastReport(EDispatchId aDispatchId, params object[] aParameters)
        {

            BroadcastReport(aDispatchId, (object)aParameters);
        }

        public void BroadcastReport(EDispatchId aDispatchId, object aParameter = null)
        {
            CheckForReportsCleanup();

            // Report depth is counted apart from command depth, so a command sent from a report
            // handler starts its own count at 1.
            m_ReportsStackDepth++;           
            try
            {
                if (m_ReportsStackDepth > m_MaximumStackAllowed)
                {
                    throw new InvalidOperationException(string.Format("Number of chained reports reached {0}.", m_MaximumStackAllowed));
                }

                var report = Dispatch.Unpool(aDispatchId, EDispatchType.REPORT, aParameter);
                for (int i = 0, count = m_ReportsListeners.Count; i < count; i++)
                {
                    var listenerWeakRef = m_ReportsListeners[i];
                    if (listenerWeakRef == null || !listenerWeakRef.IsAlive)
                        continue;

                    TrackDispatch(report);

                    var reportTarget = (IReportDispatchListener)listenerWeakRef.Target;
                    TrackTarget(reportTarget, report);
                    reportTarget.OnReportReceived(report);
                }
                Dispatch.Pool(report);
            }
            finally
            {
                m_ReportsStackDepth--;
            }
        }

        /// <summary>
        /// Register an IDispatchListener which will then be able to receive and send notifications.
        /// </summary>
        /// <param name="aListener">The object that wants the notifications.</param>
        public void Register(IDispatchListener aListener)
        {
            // The casts pick the specific overloads instead of this one, and the same object is
            // added to both lists.
            Register((ICommandDispatchListener)aListener);
            Register((IReportDispatchListener)aListener);
        }

        /// <summary>
        /// Register an ICommandDispatchListener which will then be able to receive notifications.
        /// </summary>
        /// <param name="aListener">The object that wants notifications.</param>
        public void Register(ICommandDispatchListener aListener)
        {
            // Check whether the listener is already here.
            for (int i = 0, count = m_CommandsListeners.Count; i < count; i++)
            {
                // Only live entries are checked, so registering a live listener twice does
                // nothing, and dead or null slots are never reused.
                var listenerWeakRef = m_CommandsListeners[i];
                if (listenerWeakRef == null || !listenerWeakRef.IsAlive)
                    continue;

                // This is reference equality, because Target is typed as object.
                if (listenerWeakRef.Target == aListener)
                    return;
            }

            // A new listener is appended, so it is called after every listener registered before
            // it.
            WeakReference newListener = new WeakReference(aListener);
            m_CommandsListeners.Add(newListener);
        }

        /// <summary>
        /// Register an IReportDispatchListener which will then be able to receive notifications.
        /// </summary>
        /// <param name="aListener">The object that wants notifications.</param>
        public void Register(IReportDispatchListener aListener)
        {
            // Check whether the listener is already here.
            for (int i = 0, count = m_ReportsListeners.Count; i < count; i++)
            {
                var listenerWeakRef = m_ReportsListeners[i];
                if (listenerWeakRef == null || !listenerWeakRef.IsAlive)
                    continue;

                if (listenerWeakRef.Target == aListener)
                    return;
            }

            WeakReference newListener = new WeakReference(aListener);
            m_ReportsListeners.Add(newListener);
        }

        /// <summary>
        /// Unregister an IDispatchListener so that it does not receive anymore notifications.
        /// </summary>
        /// <param name="aListener">The object that wishes to stop receiving notifications.</param>
        public void Unregister(IDispatchListener aListener)
        {
            Unregister((ICommandDispatchListener)aListener);
            Unregister((IReportDispatchListener)aListener);
        }

        /// <summary>
        /// Unregister an ICommandDispatchListener so that it does not receive anymore notifications.
        /// </summary>
        /// <param name="aListener">The object that wishes to stop receiving notifications.</param>
        public void Unregister(ICommandDispatchListener aListener)
        {
            // This will avoid notifying listeners that have been destroyed without
            // unregistering.
            for (int i = 0, count = m_CommandsListeners.Count; i < count; i++)
            {
                // Every slot holding this listener is nulled, so the loop finishes the whole list.
                var listenerWeakRef = m_CommandsListeners[i];
                if (listenerWeakRef == null)
                    continue;

                if (listenerWeakRef.Target != aListener)
                    continue;

                // The slot is nulled rather than removed, so a broadcast walking this list by
                // index does not shift or skip entries; removal waits until
                // CheckForCommandsCleanup.
                m_CommandsListeners[i] = null;
                m_IsCommandsListDirty = true;
            }
        }

        /// <summary>
        /// Unregister an IReportDispatchListener so that it does not receive anymore notifications.
        /// </summary>
        /// <param name="aListener">The object that wishes to stop receiving notifications.</param>
        public void Unregister(IReportDispatchListener aListener)
        {
            // This will avoid notifying listeners that have been destroyed without
            // unregistering.
            for (int i = 0, count = m_ReportsListeners.Count; i < count; i++)
            {
                var listenerWeakRef = m_ReportsListeners[i];
                if (listenerWeakRef == null)
                    continue;

                if (listenerWeakRef.Target != aListener)
                    continue;

                m_ReportsListeners[i] = null;
                m_IsReportsListDirty = true;
            }
        }

        /// <summary>
        /// Must not be called from a listener callback, because the running broadcast loop keeps
        /// indexing up to the count it captured before the lists were emptied.
        /// </summary>
        public void Clear()
        {
            m_CommandsListeners.Clear();
            m_IsCommandsListDirty = false;

            m_ReportsListeners.Clear();
            m_IsReportsListDirty = false;
        }

        private void CheckForCommandsCleanup()
        {
            // A nested call must not compact the list, or the outer broadcast's indices would
            // point at the wrong listeners.
            if (m_CommandsStackDepth != 0)
                return;

            // Only Unregister sets the flag, so entries for collected listeners stay in the list
            // until some Unregister marks it dirty.
            if (!m_IsCommandsListDirty)
                return;

            m_IsCommandsListDirty = false;
            CleanList(m_CommandsListeners);
        }

        private void CheckForReportsCleanup()
        {
            if (m_ReportsStackDepth != 0)
                return;

            if (!m_IsReportsListDirty)
                return;

            m_IsReportsListDirty = false;
            CleanList(m_ReportsListeners);
        }

        private static void CleanList(IList<WeakReference> aListenersToClean)
        {
            // Walking backwards keeps RemoveAt from shifting entries not yet visited; removing
            // index 3 of 5 moves only index 4.
            for (int i = aListenersToClean.Count - 1; i >= 0; i--)
            {
                WeakReference listener = aListenersToClean[i];
                if (listener == null || !listener.IsAlive)
                {
                    aListenersToClean.RemoveAt(i);
                }
            }
        }

        public void SetName(string aInstanceName)
        {
            // An existing recorder keeps the name it copied when it was created.
            m_InstanceName = aInstanceName;
        }

        public void SetMaximumStackAllowed(int aMaximumStackAllowed)
        {
            // The new limit applies from the next broadcast, which compares it with the raised
            // depth.
            m_MaximumStackAllowed = aMaximumStackAllowed;
        }

        /// <summary>
        /// Turning debug off leaves the recorder in place; tracking stops because each Track method
        /// checks m_IsDebug.
        /// </summary>
        public void SetDebugMode(bool aIsDebug)
        {
            m_IsDebug = aIsDebug;
            if (m_IsDebug)
            {
                CreateRecorder();
            }
        }

        /// <summary>
        /// Because of Conditional, calls to this and the Track methods, including the evaluation of
        /// their arguments, are removed when UNITY_EDITOR is not defined; player builds therefore
        /// never create a recorder or track anything.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        private void CreateRecorder()
        {
            // Repeated SetDebugMode(true) calls reuse the first recorder.
            if (m_Recorder != null)
                return;

            // The recorder lives on the dispatcher's own GameObject and copies the instance name
            // only once, here.
            m_Recorder = gameObject.AddComponent<DispatcherRecorder>();
            m_Recorder.InstanceName = m_InstanceName;
        }

        [Conditional("UNITY_EDITOR")]
        private void TrackDispatch(Dispatch aDispatch)
        {
            if (!m_IsDebug)
                return;

            m_Recorder.TrackDispatch(aDispatch);
        }

        [Conditional("UNITY_EDITOR")]
        private void TrackTarget(ICommandDispatchListener aCommandTarget, Dispatch aDispatch)
        {
            if (!m_IsDebug)
                return;

            m_Recorder.TrackTarget(aCommandTarget, aDispatch);
        }

        [Conditional("UNITY_EDITOR")]
        private void TrackTarget(IReportDispatchListener aReportTarget, Dispatch aDispatch)
        {
            if (!m_IsDebug)
                return;

            m_Recorder.TrackTarget(aReportTarget, aDispatch);
        }
    }
}
