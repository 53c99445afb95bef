using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using Xunit;

namespace Tests
{
    /// <summary>The program booted through the host on a data folder of its own, shut down and removed after the test.</summary>
    public abstract class BootedHost : IDisposable
    {
        protected readonly string m_Data;
        protected GameHost m_Host;
        private readonly float m_AfterCommand;
        private readonly float m_Step;
        private readonly bool m_RealTime;
        private readonly Action m_BeforeStart;

        // step: game seconds a frame; realTime: frames keep the clock's pace; beforeStart: runs on each new host before its first scene (settings it reads).
        protected BootedHost(string name, float afterCommand = 2f, float step = 1f / 60f, bool realTime = false, Action beforeStart = null)
        {
            m_Data = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
            m_AfterCommand = afterCommand;
            m_Step = step;
            m_RealTime = realTime;
            m_BeforeStart = beforeStart;
            Boot();
        }

        // A new start of the program on the same data folder; unless aFirstRun, as a returning player's (see StartPastFirstRun);
        // aShipped: as the shipped build (Release), not a development build.
        protected void Boot(bool aFirstRun = false, bool aShipped = false)
        {
            m_Host?.Shutdown();
            m_Host = new GameHost(m_Data, m_Step) { RealTime = m_RealTime };
            if (aShipped) UnityEngine.Debug.isDebugBuild = false;
            ResetSingletons();
            m_BeforeStart?.Invoke();
            if (aFirstRun) m_Host.Start();
            else StartPastFirstRun(m_Host);
            m_Host.RunFor(5f);
        }

        /// <summary>Starts the program with its first run marked done (as the first-run popup's showing marks it) before the menu
        /// opens, so that the boot lands on the menu with no first-run popup.</summary>
        public static void StartPastFirstRun(GameHost host)
        {
            host.Start();
            for (int i = 0; i < 60 && !MonoSingleton<IglooSaveGameManager>.IsInstantiated; i++) host.Frame();
            IglooSaveGameManager.Instance.SaveFTUE(true);
        }

        // A new program starts with the game's singletons unset, as a fresh process has them; the tests start one
        // program after another in one process.
        public static void ResetSingletons()
        {
            Type[] types;
            try { types = typeof(allalor.screenmanager.ScreenManager).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            // Plain singletons keep themselves in a static field of their own type (EventManager's queue runner dies with the old objects).
            foreach (Type t in types.Where(t => !t.IsGenericTypeDefinition && t.IsClass))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(f => f.FieldType == t && !f.IsInitOnly && !f.IsLiteral))
                {
                    f.SetValue(null, null);
                }
            }
            Type[] singletons = { typeof(global::MonoSingleton<>), typeof(LorvaTor.MonoSingleton<>), typeof(Allalor.Igloo.PoolManager.MonoExtension.MonoSingleton<>), typeof(Allalor.Igloo.CheatManager.MonoExtention.MonoSingleton<>) };
            foreach (Type t in singletons)
            {
                foreach (Type sub in types.Where(x => !x.IsGenericTypeDefinition && x.BaseType != null && x.BaseType.IsGenericType && x.BaseType.GetGenericTypeDefinition() == t))
                {
                    foreach (FieldInfo f in sub.BaseType.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                    {
                        if (f.FieldType == typeof(bool) || !f.FieldType.IsValueType && f.FieldType != typeof(object)) f.SetValue(null, f.FieldType == typeof(bool) ? (object)false : null);
                    }
                }
            }
        }

        public virtual void Dispose()
        {
            m_Host.Shutdown();
            Directory.Delete(m_Data, true);
        }

        // Runs a typed command and lets the game answer it.
        protected string Do(string command)
        {
            string r = m_Host.Command(command);
            m_Host.RunFor(m_AfterCommand);
            return r;
        }

        // Runs frames until the condition holds, for at most the given seconds of game time; whether it held.
        protected bool RunUntil(Func<bool> done, float seconds)
        {
            for (float t = 0f; t < seconds; t += m_Host.Step)
            {
                if (done()) return true;
                m_Host.Frame();
            }
            return done();
        }

        // Runs frames until what other threads or processes answer has come, for at most the given seconds of real time; fails the test if it did not.
        protected void Until(Func<bool> condition, float seconds = 30f)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds && !condition())
            {
                m_Host.RunFor(0.05f);
                if (!m_Host.RealTime) System.Threading.Thread.Sleep(10);
            }
            Assert.True(condition(), GameHost.Screens());
        }

        protected void UntilShown(string what)
        {
            Until(() => GameHost.Screens().Contains(what));
        }

        // Back on the menu, nothing of a game's scene is left: every root object is the menu scene's or kept across scenes.
        protected static void OnlyTheMenusObjectsAreLeft()
        {
            Assert.All(UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>().Where(t => t.parent == null), t => Assert.Contains(t.gameObject.scene.name, new[] { "MenuScene", "DontDestroyOnLoad" }));
        }
    }
}
