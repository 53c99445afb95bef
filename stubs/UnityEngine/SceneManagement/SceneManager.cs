// Stand-in for the engine's SceneManager: the host creates a scene's objects when the scene is loaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    [Serializable]
    public partial struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;

        public string name { get { return SceneManager.Info(m_Handle)?.Name; } }
        public bool IsValid() { return SceneManager.Info(m_Handle) != null; }
        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return GameObject.s_All.Where(g => !g.m_Destroyed && g.transform.parent == null && g.m_Scene.m_Handle == h).ToArray();
        }

        public bool Equals(Scene o) { return m_Handle == o.m_Handle; }
        public override bool Equals(object o) { return o is Scene s && Equals(s); }
        public override int GetHashCode() { return m_Handle; }
    }

    public partial class SceneManager
    {
        internal sealed class SceneInfo { public string Name; public int BuildIndex; public bool Loaded; }

        private static readonly Dictionary<int, SceneInfo> s_Scenes = new Dictionary<int, SceneInfo>();
        private static int s_NextHandle = 1, s_Active;

        // The host's hook: creates the objects of the named scene (they are created while that scene is the active one).
        public static Action<string> SceneLoader;
        // The host's build list: scene names by build index.
        public static List<string> BuildScenes = new List<string>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        static SceneManager()
        {
            s_Active = NewScene("Main");
            DontDestroyOnLoadHandle = new Scene { m_Handle = NewScene("DontDestroyOnLoad") };
        }

        internal static Scene DontDestroyOnLoadHandle;
        internal static SceneInfo Info(int handle) { SceneInfo i; return s_Scenes.TryGetValue(handle, out i) ? i : null; }

        private static int NewScene(string name)
        {
            int h = s_NextHandle++;
            s_Scenes[h] = new SceneInfo { Name = name, BuildIndex = BuildScenes.IndexOf(name), Loaded = true };
            return h;
        }

        public static Scene GetActiveScene() { return new Scene { m_Handle = s_Active }; }
        public static Scene GetSceneByName(string name)
        {
            foreach (KeyValuePair<int, SceneInfo> p in s_Scenes) if (p.Value.Loaded && p.Value.Name == name) return new Scene { m_Handle = p.Key };
            return new Scene();
        }
        public static Scene GetSceneByBuildIndex(int index) { return index >= 0 && index < BuildScenes.Count ? GetSceneByName(BuildScenes[index]) : new Scene(); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// Loads at once, inside this call; Unity's LoadScene finishes the load in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Load(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Internal.PlayerLoop.AfterFrame(() =>
            {
                if (!op.allowSceneActivation) { op.progress = 0.9f; return false; }
                Load(sceneName, mode);
                op.Complete();
                return true;
            });
            return op;
        }

        /// <summary>
        /// Any non-empty name makes a new scene, even one missing from BuildScenes, where Unity
        /// logs an error and loads nothing.
        /// </summary>
        private static void Load(string sceneName, LoadSceneMode mode)
        {
            if (string.IsNullOrEmpty(sceneName)) { Debug.LogError("Scene couldn't be loaded: no name"); return; }
            int previous = s_Active;
            // A single load replaces every loaded scene: no other scene becomes the active one meanwhile.
            if (mode == LoadSceneMode.Single)
            {
                s_Active = 0;
                foreach (int h in s_Scenes.Where(p => p.Value.Loaded && p.Key != DontDestroyOnLoadHandle.m_Handle).Select(p => p.Key).ToArray()) Unload(h);
            }
            int handle = NewScene(sceneName);
            s_Active = handle;
            try { SceneLoader?.Invoke(sceneName); }
            catch (Exception e) { Debug.LogException(e); }
            if (mode == LoadSceneMode.Additive && Info(previous) != null && Info(previous).Loaded) s_Active = previous;
            Scene scene = new Scene { m_Handle = handle };
            sceneLoaded?.Invoke(scene, mode);
            if (s_Active == handle && previous != handle) activeSceneChanged?.Invoke(new Scene { m_Handle = previous }, scene);
        }

        private static void Unload(int handle)
        {
            SceneInfo info = Info(handle);
            if (info == null || !info.Loaded) return;
            Scene scene = new Scene { m_Handle = handle };
            foreach (GameObject g in scene.GetRootGameObjects()) Object.DestroyImmediate(g);
            info.Loaded = false;
            s_Scenes.Remove(handle);
            if (s_Active == handle)
            {
                int next = s_Scenes.Where(p => p.Value.Loaded && p.Key != DontDestroyOnLoadHandle.m_Handle).Select(p => p.Key).FirstOrDefault();
                // Unloading the last scene other than DontDestroyOnLoad leaves a new active scene
                // named Untitled; Unity refuses to unload the last loaded scene.
                s_Active = next != 0 ? next : NewScene("Untitled");
            }
            sceneUnloaded?.Invoke(scene);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.IsValid()) { Debug.LogError("Scene to unload is invalid"); return null; }
            AsyncOperation op = new AsyncOperation();
            Internal.PlayerLoop.AfterFrame(() => { Unload(scene.m_Handle); op.Complete(); return true; });
            return op;
        }
        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName) { Scene s = GetSceneByName(sceneName); if (!s.IsValid()) return false; Unload(s.m_Handle); return true; }
    }
}
