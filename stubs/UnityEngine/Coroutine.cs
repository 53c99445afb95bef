// Stand-in for the engine's coroutines and the things they wait on.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public partial class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_WaitUntil = -1f;
        /// <summary>
        /// This stub has no constructor taking seconds, so waitTime must be set by property. In
        /// Unity, WaitForSecondsRealtime(float time) sets it.
        /// </summary>
        public float waitTime { get; set; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < m_WaitUntil) return true;
                m_WaitUntil = -1f;
                return false;
            }
        }
        public override void Reset() { m_WaitUntil = -1f; }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> m_Completed;
        private bool m_IsDone;
        public bool isDone { get { return m_IsDone; } }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        // Marks the operation done and tells its listeners.
        public void Complete()
        {
            // Complete ignores allowSceneActivation: it marks the operation done and sets progress
            // to 1 even when that flag is false. Unity holds a scene load at progress 0.9, with
            // isDone false, until activation is allowed.
            if (m_IsDone) return;
            m_IsDone = true;
            progress = 1f;
            Action<AsyncOperation> c = m_Completed;
            m_Completed = null;
            c?.Invoke(this);
        }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        // What the coroutine waits on: null = the next frame's update.
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_WaitFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            m_Owner = owner;
            m_Root = root;
            m_MethodName = methodName;
            m_Stack.Push(root);
        }

        internal void Stop()
        {
            m_Done = true;
            m_Stack.Clear();
            m_Owner.m_Coroutines.Remove(this);
        }

        // Runs the coroutine until it yields something to wait on, or ends.
        internal void Step()
        {
            while (!m_Done && m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_Done) return;
                if (!more) { m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Wait = y;
                m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds w) m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
            if (!m_Done) Stop();
        }

        // Whether the coroutine may go on at the given point of the frame.
        internal bool Ready(PlayerLoop.Phase phase)
        {
            object w = m_Wait;
            switch (w)
            {
                case WaitForEndOfFrame _: return phase == PlayerLoop.Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == PlayerLoop.Phase.FixedUpdate;
                case WaitForSeconds _: return phase == PlayerLoop.Phase.Update && Time.time >= m_ResumeAt && Time.frameCount > m_WaitFrame;
                case Coroutine c: return phase == PlayerLoop.Phase.Update && c.m_Done;
                case AsyncOperation op: return phase == PlayerLoop.Phase.Update && op.isDone;
                default: return phase == PlayerLoop.Phase.Update && Time.frameCount > m_WaitFrame;
            }
        }
    }
}
