// Stand-in for the engine's Application: a desktop player whose data folder the host sets.
using System;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7,
        IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15, LinuxEditor = 16, WebGLPlayer = 17,
        MetroPlayerX86 = 18, WSAPlayerX86 = 18, MetroPlayerX64 = 19, WSAPlayerX64 = 19, MetroPlayerARM = 20, WSAPlayerARM = 20,
        WP8Player = 21, BB10Player = 22, BlackBerryPlayer = 22, TizenPlayer = 23, PSP2 = 24, PS4 = 25, PSM = 26, XboxOne = 27,
        SamsungTVPlayer = 28, WiiU = 30, tvOS = 31, Switch = 32
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
        English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hugarian = 18, Hungarian = 18,
        Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
        Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string s_DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Allalor");

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Func<bool> wantsToQuit;

        // Set by the host: the folder under which the player keeps its data.
        public static void SetDataFolder(string folder) { s_DataFolder = Path.GetFullPath(folder); Directory.CreateDirectory(s_DataFolder); }
        // Set by the host once Quit was asked.
        public static bool QuitRequested { get; private set; }
        // The host's hook: a new start of the player after a quit.
        public static void Restart() { QuitRequested = false; Starts++; }
        // How many times the player was started in this process (libraries keep their state per start).
        internal static int Starts { get; private set; }

        /// <summary>
        /// The engine builds this path from the company and product names; this stub returns
        /// whichever folder SetDataFolder last set, with backslashes turned to forward slashes.
        /// </summary>
        public static string persistentDataPath { get { return s_DataFolder.Replace('\\', '/'); } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\').Replace('\\', '/'); } }
        // The desktop player the game ships for (its camera reads keys and the wheel there).
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get; set; } = "1.0";
        public static string unityVersion { get { return "2019.4.0f1"; } }
        public static string productName { get; set; } = "Allalor";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only logs the address; the engine opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { Quit(0); }
        /// <summary>
        /// exitCode is ignored and nothing shuts down, unlike the engine: this only sets
        /// QuitRequested, and a wantsToQuit handler returning false stops even that.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (wantsToQuit != null)
            {
                foreach (Func<bool> f in wantsToQuit.GetInvocationList()) if (!f()) return;
            }
            QuitRequested = true;
        }

        internal static bool HasLogListeners { get { return logMessageReceived != null || logMessageReceivedThreaded != null; } }
        internal static void RaiseQuitting() { quitting?.Invoke(); }
        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(message, stackTrace, type);
            if (Thread.CurrentThread.ManagedThreadId == Internal.PlayerLoop.MainThreadId) logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }
}
