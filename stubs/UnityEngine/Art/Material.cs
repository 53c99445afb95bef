// Stand-in for the engine's Material, Shader and MaterialPropertyBlock: named properties kept, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        // Any shader name resolves: the stand-in has no shader files to miss.
        public static Shader Find(string name)
        {
            // The engine returns null for an unknown shader; here the first request for a name
            // makes a Shader and each later request gets that same object.
            if (!s_Shaders.TryGetValue(name, out Shader s))
            {
                s = new Shader { name = name };
                s_Shaders[name] = s;
            }
            return s;
        }

        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name, out int id))
                {
                    id = s_Ids.Count + 1;
                    s_Ids[name] = id;
                }
                return id;
            }
        }
    }

    // The property store shared by Material and MaterialPropertyBlock.
    public class MaterialProperties
    {
        internal readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();

        internal void Put(int id, object value) { m_Values[id] = value; }

        public void SetColor(string name, Color value) { Put(Shader.PropertyToID(name), value); }
        public void SetFloat(string name, float value) { Put(Shader.PropertyToID(name), value); }
        public void SetTexture(string name, Texture value) { Put(Shader.PropertyToID(name), value); }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly MaterialProperties m_Properties = new MaterialProperties();

        public void Clear() { m_Properties.m_Values.Clear(); }
        public void SetColor(string name, Color value) { m_Properties.SetColor(name, value); }
        public void SetFloat(string name, float value) { m_Properties.SetFloat(name, value); }
        public void SetTexture(string name, Texture value) { m_Properties.SetTexture(name, value); }
    }

    public class Material : Object
    {
        private readonly MaterialProperties m_Properties = new MaterialProperties();
        [SerializeField] private Shader m_Shader;

        // A material read from an asset: no shader named.
        private Material() { }

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            foreach (KeyValuePair<int, object> p in source.m_Properties.m_Values)
            {
                m_Properties.m_Values[p.Key] = p.Value;
            }
            name = source.name;
        }

        public void SetColor(string name, Color value) { m_Properties.SetColor(name, value); }
        public void SetFloat(string name, float value) { m_Properties.SetFloat(name, value); }
    }
}
