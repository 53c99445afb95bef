// Stand-in for the engine's ScriptableObject: data objects that get Awake/OnEnable when created.
using System;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> s_All = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Enable();
            return so;
        }

        // Awake and OnEnable, as the engine does when an asset or instance comes to life.
        internal void Enable()
        {
            s_All.Add(this);
            PlayerLoop.Send(this, "Awake");
            PlayerLoop.Send(this, "OnEnable");
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            PlayerLoop.Send(this, "OnDisable");
            PlayerLoop.Send(this, "OnDestroy");
            s_All.Remove(this);
            m_Destroyed = true;
        }
    }
}
