// Stand-in for the engine's Instantiate: deep copy of an object tree by the engine's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Internal
{
    public static partial class Cloner
    {
        private static readonly Assembly s_Engine = typeof(Object).Assembly;
        private static readonly Type[] s_Core = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(ScriptableObject) };

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (root == null)
            {
                Object copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                copy.hideFlags = original.hideFlags;
                (copy as ScriptableObject)?.Enable();
                return copy;
            }

            GameObject top = CopyTree(root, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            top.name = root.name + "(Clone)";
            Transform t = top.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent != null && worldSpace)
            {
                t.position = root.transform.position;
                t.rotation = root.transform.rotation;
            }
            foreach (GameObject g in PlayerLoop.Subtree(top))
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.m_Components.ToArray()) PlayerLoop.Awaken(c);
            }
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            Transform st = source.transform;
            Transform tt = st is RectTransform srt
                ? new RectTransform { m_AnchorMin = srt.m_AnchorMin, m_AnchorMax = srt.m_AnchorMax, m_SizeDelta = srt.m_SizeDelta, m_Pivot = srt.m_Pivot }
                : new Transform();
            tt.m_LocalPosition = st.m_LocalPosition;
            tt.m_LocalRotation = st.m_LocalRotation;
            tt.m_LocalScale = st.m_LocalScale;
            GameObject copy = new GameObject(source.name, tt, source.m_ActiveSelf)
            {
                m_Layer = source.m_Layer,
                m_Tag = source.m_Tag,
                isStatic = source.isStatic,
                hideFlags = source.hideFlags
            };
            map[source] = copy;
            map[st] = tt;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component cc = (Component)New(c.GetType());
                if (c is Behaviour b) ((Behaviour)cc).m_Enabled = b.m_Enabled;
                cc.hideFlags = c.hideFlags;
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.m_Parent = tt;
                tt.m_Children.Add(cc.transform);
            }
            return copy;
        }

        internal static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Fields the engine would serialize: public, [SerializeField] or [SerializeReference], not static, readonly or
        // [NonSerialized], of a serializable type (a [SerializeReference] field's objects keep their own classes). The engine's own stand-in types keep all their state fields.
        private static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsNotSerialized || f.IsLiteral) return false;
            if (Array.IndexOf(s_Core, f.DeclaringType) >= 0) return false;
            bool engine = f.DeclaringType.Assembly == s_Engine;
            bool byReference = f.IsDefined(typeof(SerializeReference), false);
            if (!engine && (f.IsInitOnly || !(f.IsPublic || byReference || f.IsDefined(typeof(SerializeField), false)))) return false;
            return byReference || SerializableType(f.FieldType);
        }

        public static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t == typeof(object)) return false;
            if (t.IsValueType) return !t.IsGenericType || t.Namespace == "UnityEngine";
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition && t.Namespace != "System.Collections.Generic";
        }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (Serialized(f)) yield return f;
                }
            }
        }

        public static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null array, list or [Serializable] class value stays null in the clone here.
            // Unity's serializer has no null for these fields without [SerializeReference], and
            // gives an empty array or list or a default instance.
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object o)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (!SerializableType(t)) return null;
            // Plain class instances are never entered in map, so each reference gets its own fresh
            // copy. Two [SerializeReference] fields sharing one object therefore end up with two
            // objects here, whereas Unity keeps that sharing within the serialized object.
            object c = t.IsValueType ? v : New(t);
            if (t.IsValueType) return v;
            CopyFields(v, c, map);
            return c;
        }
    }
}
