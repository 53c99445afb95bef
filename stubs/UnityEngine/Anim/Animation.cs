// Stand-in for the engine's legacy Animation: named clips that play for their length on the stand-in's clock.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        [SerializeField] private float m_Length;
        [SerializeField] private List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public float length { get { return m_Length; } set { m_Length = value; } }
        public AnimationEvent[] events { get { return m_Events.ToArray(); } }
    }

    public sealed class AnimationState
    {
        internal float m_Start = float.NaN;

        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
        }

        public AnimationClip clip { get; private set; }
        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }
        public float speed { get; set; } = 1f;
        /// <summary>
        /// A clip stops counting as playing once its time reaches its length, whatever its wrap
        /// mode. A looping clip therefore ends here, where the engine would keep it playing.
        /// </summary>
        internal bool playing { get { return !float.IsNaN(m_Start) && time < length; } }

        public float time
        {
            get { return float.IsNaN(m_Start) ? 0f : (Time.time - m_Start) * speed; }
            set { m_Start = Time.time - (speed != 0f ? value / speed : 0f); }
        }
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField] private AnimationClip m_Animation;
        [SerializeField] private List<AnimationClip> m_Animations = new List<AnimationClip>();
        private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        // The state of the named clip, or null when the object has no such clip.
        public AnimationState this[string name]
        {
            get
            {
                if (!m_States.TryGetValue(name, out AnimationState state))
                {
                    AnimationClip c = m_Animations.Find(a => a != null && a.name == name) ?? (m_Animation != null && m_Animation.name == name ? m_Animation : null);
                    if (c == null)
                    {
                        return null;
                    }
                    state = new AnimationState(c);
                    m_States[name] = state;
                }
                return state;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States.Values)
                {
                    if (s.playing) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Nothing calls this when the object starts. The engine plays the default clip by itself
        /// when playAutomatically is set.
        /// </summary>
        public bool Play()
        {
            return m_Animation != null && Play(m_Animation.name);
        }

        // Starts the clip from its beginning and stops the others.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            Stop();
            state.time = 0f;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States.Values)
            {
                s.m_Start = float.NaN;
            }
        }
    }

    // An event of a clip: at its time, the named method of the scripts on the animated object is called.
    [Serializable]
    public sealed class AnimationEvent
    {
        [SerializeField] private string m_FunctionName;
        [SerializeField] private int m_IntParameter;
        [SerializeField] private float m_Time;

        public string functionName { get { return m_FunctionName; } set { m_FunctionName = value; } }
        public string stringParameter { get; set; }
        public int intParameter { get { return m_IntParameter; } set { m_IntParameter = value; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
    }
}
