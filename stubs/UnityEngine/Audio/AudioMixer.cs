// Stand-in for the engine's audio mixer: AudioMixer keeps its exposed float parameters; AudioMixerGroup names its mixer.
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [Serializable]
        public class ExposedParameter
        {
            public string name;
            public float value;
        }

        // The exposed parameters and their values as the mixer asset sets them.
        [SerializeField] private List<ExposedParameter> m_ExposedParameters = new List<ExposedParameter>();

        public bool SetFloat(string name, float value)
        {
            ExposedParameter p = m_ExposedParameters.Find(e => e.name == name);
            if (p != null)
            {
                p.value = value;
            }
            return p != null;
        }

        public bool GetFloat(string name, out float value)
        {
            ExposedParameter p = m_ExposedParameters.Find(e => e.name == name);
            value = p != null ? p.value : 0f;
            return p != null;
        }
    }

    public class AudioMixerGroup : Object
    {
        [SerializeField] private AudioMixer m_AudioMixer;
    }
}
