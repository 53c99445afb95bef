// Stand-in for the engine's asset database: prefabs, ScriptableObjects and text assets read from plain JSON files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Internal
{
    // One file an asset, under Root (the project's Assets folder). A JSON file holding "type" is a ScriptableObject,
    // any other JSON file a prefab (a GameObject tree); a file of another kind, or one asked for as a TextAsset,
    // is a TextAsset. Fields are filled by the engine's rules; see the README for the format.
    public static class AssetLoader
    {
        public static string Root { get; private set; }

        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static Dictionary<string, Type> s_Types;
        private static Dictionary<string, Object> s_SubAssets = new Dictionary<string, Object>();
        private static bool s_Hooked;

        // Reads the assets under root from now on, forgetting the ones already read.
        public static void Use(string root)
        {
            Root = root;
            s_Cache.Clear();
            Resources.ClearLoaded();
            if (s_Hooked) return;
            s_Hooked = true;
            Resources.Providers.Add((path, type) => Load("Resources/" + path, type));
            Resources.FolderProviders.Add((path, type) =>
            {
                string dir = Path.Combine(Root ?? "", "Resources", path);
                if (!Directory.Exists(dir)) return Enumerable.Empty<Object>();
                return Directory.GetFiles(dir).Select(f => Load(Path.GetRelativePath(Root, f), type)).Where(o => o != null).ToArray();
            });
        }

        // The asset at a path under Root, with or without its file's extension.
        public static Object Load(string path, Type type)
        {
            if (Root == null) return null;
            string file = Path.Combine(Root, path);
            if (!File.Exists(file))
            {
                string dir = Path.GetDirectoryName(file);
                if (!Directory.Exists(dir)) return null;
                string[] found = Directory.GetFiles(dir, Path.GetFileName(file) + ".*").OrderBy(f => !f.EndsWith(".json")).ToArray();
                if (found.Length == 0) return null;
                file = found[0];
            }
            bool text = type == typeof(TextAsset) || !file.EndsWith(".json");
            string key = (text ? "text:" : "") + Path.GetFullPath(file);
            Object asset;
            if (s_Cache.TryGetValue(key, out asset) && asset) return asset;
            string name = Path.GetFileNameWithoutExtension(file);
            if (text) asset = new TextAsset(File.ReadAllBytes(file)) { name = name };
            else
            {
                JObject json = JObject.Parse(File.ReadAllText(file));
                if (json["type"] != null)
                {
                    asset = (Object)Cloner.New(FindType((string)json["type"]));
                    s_Cache[key] = asset;
                    Dictionary<string, Object> outer = s_SubAssets;
                    s_SubAssets = json.Descendants().OfType<JObject>().Where(o => o["fileID"] != null && o["type"] != null)
                        .ToDictionary(o => (string)o["fileID"], o => (Object)Cloner.New(FindType((string)o["type"])));
                    Fill(asset, json, null);
                    s_SubAssets = outer;
                }
                else
                {
                    GameObject root = Tree(json, null);
                    s_Cache[key] = asset = root;
                    Components(root, json, new List<(Component, JObject)>()).ForEach(p => Fill(p.Item1, p.Item2, root));
                }
                asset.name = name;
            }
            s_Cache[key] = asset;
            return asset;
        }

        private static GameObject Tree(JObject json, Transform parent)
        {
            GameObject go = PlayerLoop.NewAssetObject((string)json["name"] ?? "GameObject", false);
            if (parent != null) go.transform.SetParent(parent, false);
            if (json["tag"] != null) go.tag = (string)json["tag"];
            if (json["layer"] != null) go.layer = (int)json["layer"];
            if (json["position"] is JArray p) go.transform.localPosition = new Vector3((float)p[0], (float)p[1], (float)p[2]);
            foreach (JObject child in (json["children"] as JArray ?? new JArray()).Cast<JObject>()) Tree(child, go.transform);
            if (json["active"] != null && !(bool)json["active"]) go.SetActive(false);
            return go;
        }

        private static List<(Component, JObject)> Components(GameObject go, JObject json, List<(Component, JObject)> all)
        {
            foreach (JObject c in (json["components"] as JArray ?? new JArray()).Cast<JObject>())
            {
                Type t = FindType((string)c["type"]);
                // A component already added as another's required component is the one the file describes.
                Component comp = (typeof(Transform).IsAssignableFrom(t) ? go.GetComponent(t) : null)
                    ?? go.GetComponents(t).FirstOrDefault(x => x.GetType() == t && !all.Exists(p => p.Item1 == x)) ?? go.AddComponent(t);
                if (comp == null) throw new InvalidDataException("Can't add " + t + " to " + go.name);
                all.Add((comp, c));
            }
            JArray children = json["children"] as JArray ?? new JArray();
            for (int i = 0; i < children.Count; i++) Components(go.transform.GetChild(i).gameObject, (JObject)children[i], all);
            return all;
        }

        public static Type FindType(string name)
        {
            if (s_Types == null)
            {
                s_Types = new Dictionary<string, Type>();
                try { Assembly.Load("Assembly-CSharp"); } catch (IOException) { }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : a == typeof(Object).Assembly ? 1 : 2))
                {
                    foreach (Type t in Types(a).Where(t => typeof(Object).IsAssignableFrom(t)))
                    {
                        s_Types.TryAdd(t.FullName, t);
                        s_Types.TryAdd(t.Name, t);
                    }
                }
            }
            Type found;
            if (name != null && s_Types.TryGetValue(name, out found)) return found;
            s_Types = null;
            throw new InvalidDataException("No object type named " + name);
        }

        private static Type[] Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        // Sets the serialized fields named in json; the others keep the engine's defaults (empty lists, new objects).
        private static void Fill(object target, JObject json, GameObject root)
        {
            HashSet<string> used = new HashSet<string> { "type" };
            foreach (FieldInfo f in Cloner.Fields(target.GetType()))
            {
                JToken v = json[f.Name];
                if (v != null && used.Add(f.Name)) f.SetValue(target, Value(v, f.FieldType, root));
                else if (f.DeclaringType.Assembly != typeof(Object).Assembly && f.GetValue(target) == null) f.SetValue(target, Default(f.FieldType, 0));
            }
            foreach (JProperty p in json.Properties().Where(p => !used.Contains(p.Name)))
            {
                Debug.LogWarning("Asset: " + target.GetType().Name + " has no serialized field " + p.Name);
            }
        }

        // A component made by AddComponent gets the engine's defaults in its serialized fields, as a loaded one does.
        internal static void FillDefaults(object target)
        {
            foreach (FieldInfo f in Cloner.Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly != typeof(Object).Assembly && f.GetValue(target) == null) f.SetValue(target, Default(f.FieldType, 0));
            }
        }

        private static object Default(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (typeof(Object).IsAssignableFrom(t) || t.IsValueType || depth > 6 || !Cloner.SerializableType(t)) return null;
            object o = Cloner.New(t);
            if (!(o is IList))
            {
                foreach (FieldInfo f in Cloner.Fields(t).Where(f => f.GetValue(o) == null)) f.SetValue(o, Default(f.FieldType, depth + 1));
            }
            return o;
        }

        private static object Value(JToken v, Type t, GameObject root)
        {
            if (v.Type == JTokenType.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t)) return Reference(v, t, root);
            if (t.IsEnum) return v.Type == JTokenType.String ? Enum.Parse(t, (string)v, true) : Enum.ToObject(t, (long)v);
            if (t.IsPrimitive || t == typeof(string)) return v.ToObject(t);
            Type item = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (item != null)
            {
                object[] items = v.Select(x => Value(x, item, root)).ToArray();
                IList list = t.IsArray ? Array.CreateInstance(item, items.Length) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Length; i++)
                {
                    if (t.IsArray) list[i] = items[i];
                    else list.Add(items[i]);
                }
                return list;
            }
            // A [SerializeReference] field of an abstract type: the object names its class, {"type": "Subclass", ...}.
            if ((t.IsAbstract || t.IsInterface) && v["type"] != null) t = Types(t.Assembly).First(x => t.IsAssignableFrom(x) && x.Name == (string)v["type"]);
            object o = t.IsValueType ? Activator.CreateInstance(t) : Cloner.New(t);
            Fill(o, (JObject)v, root);
            return o;
        }

        // {"ref": "Child/Path", "type": "Button"}: an object of the same prefab ("" is its root);
        // {"asset": "Prefabs/Foo"}: another asset by its path under Root ("at": a field of it, see At); {"prefab": {"name", "components", "children"}}: a prefab
        // written in place (a GameObject tree as in a prefab file); {"type": "Sprite", ...}: an object of its own;
        // in a ScriptableObject's file, {"type": "NodeOutput", "fileID": "3", ...} is a sub-asset that {"fileID": "3"} refers to.
        // {"asset": "TileMaps/base", "at": "_Tiles/3"}: an object that a field of another asset holds (a list's item by its index).
        private static Object At(object o, string path)
        {
            foreach (string s in path.Split('/'))
            {
                o = int.TryParse(s, out int i) ? ((IList)o)[i] : Cloner.Fields(o.GetType()).First(f => f.Name == s).GetValue(o);
            }
            return (Object)o;
        }

        private static Object Reference(JToken v, Type t, GameObject root)
        {
            JObject o = (JObject)v;
            Type want = o["type"] != null ? FindType((string)o["type"]) : t;
            GameObject go;
            if (o["ref"] != null)
            {
                string path = (string)o["ref"];
                Transform found = path.Length == 0 ? root.transform : root.transform.Find(path);
                if (found == null) throw new InvalidDataException("No object " + path + " in " + root.name);
                go = found.gameObject;
            }
            else if (o["asset"] != null)
            {
                Object asset = Load((string)o["asset"], o["at"] != null ? typeof(ScriptableObject) : want);
                if (asset == null) throw new InvalidDataException("No asset " + o["asset"]);
                if (o["at"] != null) asset = At(asset, (string)o["at"]);
                go = asset as GameObject;
                if (go == null) return asset;
            }
            else if (o["prefab"] != null)
            {
                JObject tree = (JObject)o["prefab"];
                go = Tree(tree, null);
                Components(go, tree, new List<(Component, JObject)>()).ForEach(c => Fill(c.Item1, c.Item2, go));
            }
            else
            {
                Object made = o["fileID"] != null ? s_SubAssets[(string)o["fileID"]] : (Object)Cloner.New(want);
                if (o["fileID"] != null && o["type"] == null) return made;
                made.name = (string)o["name"] ?? want.Name;
                Fill(made, new JObject(o.Properties().Where(p => p.Name != "name" && p.Name != "fileID")), root);
                return made;
            }
            if (want == typeof(GameObject) || want == typeof(Object)) return go;
            Component c = go.GetComponent(want);
            if (c == null) throw new InvalidDataException("No " + want.Name + " on " + go.name);
            return c;
        }
    }
}

namespace UnityEngine
{
    public sealed partial class Resources
    {
        internal static void ClearLoaded() { s_Loaded.Clear(); }
    }
}
