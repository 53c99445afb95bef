// Stand-in for the engine's audio: AudioClip (name, length), AudioSource (play bookkeeping on the stand-in's clock), AudioListener.
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] private float m_Length;
        [SerializeField] private int m_Frequency = 44100;

        public float length { get { return m_Length; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Frequency = frequency, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        private float m_Start = float.NaN;
        private float m_PausedAt = float.NaN;

        // Playing lasts the clip's length at the source's pitch, on the unscaled clock.
        public float time
        {
            get
            {
                if (!float.IsNaN(m_PausedAt)) return m_PausedAt;
                if (float.IsNaN(m_Start) || m_audioClip == null) return 0f;
                float t = (Time.unscaledTime - m_Start) * Mathf.Abs(m_Pitch);
                return m_Loop && m_audioClip.length > 0f ? t % m_audioClip.length : Mathf.Min(t, m_audioClip.length);
            }
            // Setting time on a stopped source here makes isPlaying true until the clip's length
            // runs out. In Unity, setting time only moves the playback position and does not start
            // playback.
            set
            {
                m_Start = Time.unscaledTime - value / Mathf.Max(Mathf.Abs(m_Pitch), 1e-6f);
            }
        }

        public bool isPlaying
        {
            get
            {
                if (float.IsNaN(m_Start) || !float.IsNaN(m_PausedAt) || m_audioClip == null || !isActiveAndEnabled) return false;
                return m_Loop || (Time.unscaledTime - m_Start) * Mathf.Abs(m_Pitch) < m_audioClip.length;
            }
        }

        public void Play()
        {
            m_PausedAt = float.NaN;
            m_Start = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Start = float.NaN;
            m_PausedAt = float.NaN;
        }

        public void Pause()
        {
            if (isPlaying) m_PausedAt = time;
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
