// Stand-in for the engine's JsonUtility: the engine's field rules (public or [SerializeField], no properties), on Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static partial class JsonUtility
    {
        private sealed class FieldRules : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                        if (!Internal.Cloner.SerializableType(f.FieldType) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                        fields.Add(f);
                    }
                }
                return fields;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract) c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                return c;
            }
        }

        private static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldRules(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Include,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            return JsonConvert.DeserializeObject(json, type, s_Settings);
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
        }
    }
}

namespace UnityEngine.Assertions
{
    public static partial class Assert
    {
        public static bool raiseExceptions = false;
        private static void Fail(string message)
        {
            if (raiseExceptions) throw new AssertionException(message);
            Debug.LogAssertion(message);
        }
        [System.Diagnostics.Conditional("UNITY_ASSERTIONS")] public static void IsTrue(bool condition, string message = null) { if (!condition) Fail(message ?? "Value was False"); }
        [System.Diagnostics.Conditional("UNITY_ASSERTIONS")] public static void IsFalse(bool condition, string message = null) { if (condition) Fail(message ?? "Value was True"); }
        [System.Diagnostics.Conditional("UNITY_ASSERTIONS")] public static void IsNull(object value, string message = null) { if (!(value == null || value is Object o && o == null)) Fail(message ?? "Value was not Null"); }
        [System.Diagnostics.Conditional("UNITY_ASSERTIONS")] public static void IsNotNull(object value, string message = null) { if (value == null || value is Object o && o == null) Fail(message ?? "Value was Null"); }
        [System.Diagnostics.Conditional("UNITY_ASSERTIONS")] public static void AreEqual<T>(T expected, T actual, string message = null) { if (!EqualityComparer<T>.Default.Equals(expected, actual)) Fail(message ?? "Values are not equal. Expected: " + expected + " == " + actual); }
        [System.Diagnostics.Conditional("UNITY_ASSERTIONS")] public static void AreNotEqual<T>(T expected, T actual, string message = null) { if (EqualityComparer<T>.Default.Equals(expected, actual)) Fail(message ?? "Values are equal: " + expected); }
    }

    public partial class AssertionException : Exception
    {
        public AssertionException(string message) : base(message) { }
    }
}
