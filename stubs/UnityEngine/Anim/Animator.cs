// Stand-in for the engine's Animator: keeps its parameters (bools, triggers); plays the
// clip of its controller's first state from each activation, calling the clip's events at their times.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        private readonly HashSet<string> m_Triggers = new HashSet<string>();
        [SerializeField] private AnimationClip m_Clip;
        private int m_Plays;

        public bool isInitialized { get { return isActiveAndEnabled; } }

        private T Get<T>(string name)
        {
            return m_Parameters.TryGetValue(name, out object v) && v is T t ? t : default(T);
        }

        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }

        // A trigger stays set until the controller consumes it or ResetTrigger clears it.
        public void SetTrigger(string name) { m_Triggers.Add(name); }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }
        // From its activation, each frame calls the clip's events whose time has come, until the last one or until
        // the animator is disabled, deactivated or destroyed.
        internal void Play()
        {
            if (m_Clip == null) return;
            AnimationEvent[] events = m_Clip.events.OrderBy(e => e.time).ToArray();
            int play = ++m_Plays, next = 0;
            float start = Time.time;
            Internal.PlayerLoop.AfterFrame(() =>
            {
                if (!this || play != m_Plays || !isActiveAndEnabled) return true;
                while (next < events.Length && events[next].time <= (Time.time - start))
                {
                    Internal.PlayerLoop.SendAnimationEvent(gameObject, events[next++]);
                }
                return next >= events.Length;
            });
        }
    }
}
