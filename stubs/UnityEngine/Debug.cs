// Stand-in for the engine's Debug: logs go to standard error and to Application.logMessageReceived.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public partial class Debug
    {
        public static bool isDebugBuild { get; set; }

        internal static void Write(LogType type, string message, string stackTrace)
        {
            string tag = type == LogType.Log ? "" : "[" + type + "] ";
            Console.Error.WriteLine(tag + message);
            if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace)) Console.Error.WriteLine(stackTrace);
            Application.RaiseLog(message, stackTrace ?? "", type);
        }
        private static string Text(object message) { return message == null ? "Null" : message.ToString(); }
        private static string Trace() { return Application.HasLogListeners ? new StackTrace(2, false).ToString() : ""; }

        public static void Log(object message) { Write(LogType.Log, Text(message), Trace()); }
        /// <summary>
        /// The context argument is ignored in this stub. Unity uses it to link the console entry to
        /// that object.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, Text(message), Trace()); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message), Trace()); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, Text(message), Trace()); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), Trace()); }
        public static void LogError(object message) { Write(LogType.Error, Text(message), Trace()); }
        public static void LogError(object message, Object context) { Write(LogType.Error, Text(message), Trace()); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); if (exception.InnerException != null) LogException(exception.InnerException); }

        /// <summary>
        /// In this stub Break only writes a log line. In Unity it pauses the Editor.
        /// </summary>
        public static void Break() { Write(LogType.Log, "Debug.Break", null); }
    }
}
