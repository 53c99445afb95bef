// Stand-in for the engine's Animator: keeps its parameters (bools, triggers).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        private readonly HashSet<string> m_Triggers = new HashSet<string>();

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
    }
}
