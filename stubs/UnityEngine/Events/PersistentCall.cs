// Stand-in for the engine's events: a listener set in the inspector (target object, method name, argument).
using System;
using System.Reflection;

namespace UnityEngine.Events
{
    public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

    [Serializable]
    public class ArgumentCache
    {
        public Object m_ObjectArgument;
        public int m_IntArgument;
        public float m_FloatArgument;
        public string m_StringArgument;
        public bool m_BoolArgument;
    }

    /// <summary>
    /// No call state is stored, so every listener runs, while Unity skips a call whose state is
    /// Off.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public PersistentListenerMode m_Mode;
        public ArgumentCache m_Arguments = new ArgumentCache();

        // Calls the named method on the target, with the event's own arguments or the stored one.
        internal void Invoke(object[] eventArgs)
        {
            if (m_Target == null || string.IsNullOrEmpty(m_MethodName))
            {
                return;
            }
            object[] args;
            switch (m_Mode)
            {
                case PersistentListenerMode.Void: args = new object[0]; break;
                case PersistentListenerMode.Object: args = new object[] { m_Arguments.m_ObjectArgument }; break;
                case PersistentListenerMode.Int: args = new object[] { m_Arguments.m_IntArgument }; break;
                case PersistentListenerMode.Float: args = new object[] { m_Arguments.m_FloatArgument }; break;
                case PersistentListenerMode.String: args = new object[] { m_Arguments.m_StringArgument }; break;
                case PersistentListenerMode.Bool: args = new object[] { m_Arguments.m_BoolArgument }; break;
                default: args = eventArgs; break;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = m_Target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != m_MethodName || m.GetParameters().Length != args.Length)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    bool fits = true;
                    for (int i = 0; i < ps.Length; i++)
                    {
                        fits &= args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                    }
                    if (fits)
                    {
                        UnityEventBase.Call(() => m.Invoke(m.IsStatic ? null : m_Target, args));
                        return;
                    }
                }
            }
            throw new MissingMethodException(m_Target.GetType().Name, m_MethodName);
        }
    }

    [Serializable]
    public class PersistentCallGroup
    {
        public System.Collections.Generic.List<PersistentCall> m_Calls = new System.Collections.Generic.List<PersistentCall>();
    }
}
