// Stand-in for the engine's Resources: assets by path, from providers the host or tests register.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed partial class Resources
    {
        // Providers, asked in order: (path, type) -> asset or null. The asset loader adds the JSON assets.
        public static readonly List<Func<string, Type, Object>> Providers = new List<Func<string, Type, Object>>();
        // Providers for LoadAll: (folder path, type) -> assets.
        public static readonly List<Func<string, Type, IEnumerable<Object>>> FolderProviders = new List<Func<string, Type, IEnumerable<Object>>>();

        private static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = (path, systemTypeInstance);
            Object cached;
            if (s_Loaded.TryGetValue(key, out cached) && cached) return cached;
            foreach (Func<string, Type, Object> p in Providers)
            {
                Object o = p(path, systemTypeInstance);
                if (o != null && systemTypeInstance.IsInstanceOfType(o)) { s_Loaded[key] = o; return o; }
            }
            return null;
        }
        /// <summary>
        /// Makes a new empty object on each call, named from the path, where Unity returns its
        /// existing built-in asset.
        /// </summary>
        public static Object GetBuiltinResource(Type type, string path)
        {
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = System.IO.Path.GetFileNameWithoutExtension(path);
            return o;
        }
        /// <summary>
        /// Unloads nothing and returns a finished operation; Unity frees unreferenced assets over
        /// later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public partial class TextAsset : Object
    {
        private readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        public TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }
}
