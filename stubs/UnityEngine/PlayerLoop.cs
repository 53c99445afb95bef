// Stand-in for the engine's player loop: messages by name, frames, coroutines, delayed calls and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Internal
{
    public static partial class PlayerLoop
    {
        public enum Phase { FixedUpdate, Update, EndOfFrame }

        internal sealed class Invocation { public string Method; public float Due; public float Rate; }
        private sealed class PendingDestroy { public Object Target; public float Due; }

        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> s_Invokers = new HashSet<MonoBehaviour>();
        private static readonly List<PendingDestroy> s_Destroy = new List<PendingDestroy>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly Dictionary<Type, int> s_Order = new Dictionary<Type, int>();
        private static readonly List<Func<bool>> s_AfterFrame = new List<Func<bool>>();
        private static float s_FixedAccumulator;

        public static int MainThreadId { get; private set; } = Environment.CurrentManagedThreadId;

        // Claims the calling thread as the game's main thread (the host calls this once).
        public static void SetMainThread() { MainThreadId = Environment.CurrentManagedThreadId; }

        // ---- messages ----
        private static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            MethodInfo m;
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out m)) return m;
            }
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            }
            lock (s_Methods) s_Methods[key] = m;
            return m;
        }

        private static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // Sends a message by name (no argument, or the one bool argument of OnApplicationPause/Focus).
        public static void Send(Object target, string message, params object[] args)
        {
            if (target == null) return;
            MethodInfo m = Find(target.GetType(), message, args.Length);
            if (m == null) return;
            object r = Invoke(m, target, args.Length == 0 ? null : args);
            // Any message whose method returns IEnumerator is started as a coroutine here, Awake
            // and Update included, whereas Unity runs only certain messages, such as Start, as
            // coroutines.
            if (r is IEnumerator routine && target is MonoBehaviour mb && mb) mb.StartCoroutine(routine);
        }

        internal static bool SendWithArgument(MonoBehaviour target, string message, object value)
        {
            MethodInfo m = Find(target.GetType(), message, 1) ?? Find(target.GetType(), message, 0);
            if (m == null) return false;
            object r = Invoke(m, target, m.GetParameters().Length == 1 ? new[] { value } : null);
            if (r is IEnumerator routine && target) target.StartCoroutine(routine);
            return true;
        }

        // An animation event: its method on each script of the object, given the event (or its int) when it takes one.
        internal static void SendAnimationEvent(GameObject go, AnimationEvent e)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                // Unity logs an error when an animation event finds no receiver on the object;
                // here a script without the method is skipped silently.
                MethodInfo m = Find(mb.GetType(), e.functionName, 1) ?? Find(mb.GetType(), e.functionName, 0);
                if (m == null) continue;
                // A method taking a float, string or object is handed the whole AnimationEvent
                // here, where Unity passes the event's floatParameter, stringParameter or
                // objectReferenceParameter; the resulting wrong-type call fails inside Invoke and
                // is only logged.
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { m.GetParameters()[0].ParameterType == typeof(int) ? (object)e.intParameter : e };
                Invoke(m, mb, args);
            }
        }

        internal static object CallByName(MonoBehaviour target, string method, object value)
        {
            // With no value, a one-parameter method is also accepted here and called with null,
            // whereas Unity's Invoke only calls parameterless methods and reports the others as
            // not callable.
            MethodInfo m = value == null ? Find(target.GetType(), method, 0) ?? Find(target.GetType(), method, 1) : Find(target.GetType(), method, 1);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return null;
            }
            return Invoke(m, target, m.GetParameters().Length == 1 ? new[] { value } : null);
        }

        // ---- hierarchy and lifetime ----
        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            void Walk(Transform t)
            {
                list.Add(t.gameObject);
                foreach (Transform c in t.m_Children.ToArray()) Walk(c);
            }
            Walk(root.transform);
            return list;
        }

        private static int Order(Type t)
        {
            int o;
            if (!s_Order.TryGetValue(t, out o))
            {
                o = (t.GetCustomAttributes(typeof(DefaultExecutionOrder), true).FirstOrDefault() as DefaultExecutionOrder)?.order ?? 0;
                s_Order[t] = o;
            }
            return o;
        }

        // An object of a prefab or other asset: outside every scene and never awake; Instantiate makes live copies.
        public static GameObject NewAssetObject(string name, bool rectTransform)
        {
            GameObject go = new GameObject(name, rectTransform ? new RectTransform() : new Transform(), true);
            GameObject.s_All.Remove(go);
            go.m_IsAsset = true;
            go.m_Scene = default(SceneManagement.Scene);
            return go;
        }

        // Awake (once) and OnEnable of a component whose object is active; an animator starts playing.
        internal static void Awaken(Component c)
        {
            if (c is Animator animator && !animator.transform.root.gameObject.m_IsAsset && animator.isActiveAndEnabled) animator.Play();
            if (!(c is MonoBehaviour mb) || mb.m_Destroyed || mb.transform.root.gameObject.m_IsAsset) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                int o = Order(mb.GetType());
                int i = s_Behaviours.FindLastIndex(x => Order(x.GetType()) <= o);
                s_Behaviours.Insert(i + 1, mb);
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void ActivationChanged(List<GameObject> tree, bool[] before)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject g = tree[i];
                bool now = g.activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (now) Awaken(c);
                    else if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                    {
                        if (mb.enabled) Send(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (!mb.m_Awoken) { Awaken(mb); return; }
            Send(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            if (target is Transform) { Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead."); return; }
            s_Destroy.Add(new PendingDestroy { Target = target, Due = delay > 0f ? Time.time + delay : float.NegativeInfinity });
        }

        private static void EndBehaviour(MonoBehaviour mb, bool wasActive)
        {
            if (mb.m_Awoken)
            {
                if (wasActive && mb.enabled) Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
            }
            mb.StopAllCoroutines();
            mb.m_Invokes.Clear();
            s_Behaviours.Remove(mb);
            s_Invokers.Remove(mb);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            List<GameObject> tree = Subtree(go);
            bool[] active = tree.Select(g => g.activeInHierarchy).ToArray();
            go.transform.m_Parent?.m_Children.Remove(go.transform);
            go.transform.m_Parent = null;
            for (int i = 0; i < tree.Count; i++)
            {
                foreach (Component c in tree[i].m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) EndBehaviour(mb, active[i]);
                    c.m_Destroyed = true;
                }
                tree[i].m_Destroyed = true;
                GameObject.s_All.Remove(tree[i]);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
            if (c is MonoBehaviour mb) EndBehaviour(mb, mb.gameObject.activeInHierarchy);
            c.m_Destroyed = true;
            c.gameObject?.m_Components.Remove(c);
        }

        // Work that runs after a frame's update (scene loads, asynchronous operations) until it says it is done.
        public static void AfterFrame(Func<bool> work) { s_AfterFrame.Add(work); }

        private static void RunAfterFrame()
        {
            foreach (Func<bool> w in s_AfterFrame.ToArray())
            {
                bool done = true;
                try { done = w(); }
                catch (Exception e) { Debug.LogException(e); }
                if (done) s_AfterFrame.Remove(w);
            }
        }

        internal static void RegisterInvoker(MonoBehaviour mb) { s_Invokers.Add(mb); }

        private static void ProcessDestroys()
        {
            PendingDestroy[] due = s_Destroy.Where(d => d.Due <= Time.time).ToArray();
            foreach (PendingDestroy d in due)
            {
                s_Destroy.Remove(d);
                if (d.Target) d.Target.DestroyNow();
            }
        }

        private static void RunCoroutines(Phase phase)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Coroutines.Count == 0) continue;
                foreach (Coroutine c in mb.m_Coroutines.ToArray())
                {
                    if (!c.m_Done && !mb.m_Destroyed && c.Ready(phase)) c.Step();
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (MonoBehaviour mb in s_Invokers.ToArray())
            {
                if (mb.m_Destroyed) { s_Invokers.Remove(mb); continue; }
                foreach (Invocation inv in mb.m_Invokes.ToArray())
                {
                    if (Time.time < inv.Due || !mb.m_Invokes.Contains(inv)) continue;
                    if (inv.Rate > 0f) inv.Due += inv.Rate; else mb.m_Invokes.Remove(inv);
                    object r = CallByName(mb, inv.Method, null);
                    if (mb.m_Destroyed) break;
                }
            }
        }

        private static void ForEachActive(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.isActiveAndEnabled && mb.m_Started) Send(mb, message);
            }
        }

        // ---- the frame ----
        // Runs one frame of the given length (seconds of unscaled time).
        public static void Frame(float deltaTime)
        {
            Input.NextFrame();
            Time.frameCount++;
            float dt = Mathf.Min(deltaTime, Time.maximumDeltaTime);
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            s_FixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && s_FixedAccumulator >= Time.fixedDeltaTime)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedTimeStep = true;
                ForEachActive("FixedUpdate");
                Time.inFixedTimeStep = false;
                RunCoroutines(Phase.FixedUpdate);
            }

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
            ForEachActive("Update");
            RunInvokes();
            RunCoroutines(Phase.Update);
            ForEachActive("LateUpdate");
            ProcessDestroys();
            RunAfterFrame();
            RunCoroutines(Phase.EndOfFrame);
            ProcessDestroys();
        }

        // OnApplicationPause / OnApplicationFocus to every live script.
        public static void Pause(bool paused)
        {
            // Only OnApplicationPause is sent here; Unity reports focus changes separately through
            // OnApplicationFocus, which this stub never sends.
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (!mb.m_Destroyed) Send(mb, "OnApplicationPause", paused);
        }

        // The player stops: OnApplicationQuit, then every object is destroyed.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (!mb.m_Destroyed) Send(mb, "OnApplicationQuit");
            Application.RaiseQuitting();
            foreach (GameObject g in GameObject.s_All.Where(x => x.transform.parent == null).ToArray()) DestroyGameObject(g);
            foreach (ScriptableObject so in ScriptableObject.s_All.ToArray()) so.DestroyNow();
        }
    }
}
