/*
 * Logger of the game server connection. A message goes to the engine's log when its severity is at
 * least LogLevel, as "[module] message" followed by its parameters as "key=value" pairs.
 */
using System;
using System.Collections;
using System.Text;

namespace RentaBex.Common.Plugin.Utils
{
    /// <summary>
    /// Every helper below ends in Log, which alone applies the LogLevel filter; Format is also
    /// called by GalterixLogger, so changing its layout changes both loggers.
    /// </summary>
    public static class AsmoLogger
    {
        /// <summary>
        /// Log compares these values with &lt; and &gt;=, so the members must stay in ascending
        /// order; inserting one in the middle shifts which messages get through.
        /// </summary>
        public enum Severity
        {
            Debug,
            Info,
            Warning,
            Error,
            Fatal
        }

        /// <summary>
        /// Static and writable by anyone; with Debug, the lowest value, every message passes, while
        /// Error would drop Debug, Info and Warning.
        /// </summary>
        public static Severity LogLevel = Severity.Debug;

        public static bool IsDebugBuild
        {
            get { return UnityEngine.Debug.isDebugBuild; }
        }

        public static void Debug(string module, string message, Hashtable parameters = null)
        {
            Log(Severity.Debug, module, message, parameters);
        }

        public static void Info(string module, string message, Hashtable parameters = null)
        {
            Log(Severity.Info, module, message, parameters);
        }

        public static void Warning(string module, string message, Hashtable parameters = null)
        {
            Log(Severity.Warning, module, message, parameters);
        }

        public static void Error(string module, string message, Hashtable parameters = null)
        {
            Log(Severity.Error, module, message, parameters);
        }

        /// <summary>
        /// The message becomes "TypeName: Message" and the stack trace goes in as the parameter
        /// stack_trace, e.g. "[Net] InvalidOperationException: x {stack_trace=...}".
        /// </summary>
        public static void LogException(Exception exception, string module, Severity severity)
        {
            Log(severity, module, exception.GetType().Name + ": " + exception.Message, new Hashtable { { "stack_trace", exception.StackTrace } });
        }

        public static void Log(Severity severity, string module, string message, Hashtable parameters = null)
        {
            // With LogLevel Warning (2), an Info message (1) is dropped here before any text is
            // built.
            if (severity < LogLevel)
            {
                return;
            }
            string text = Format(module, message, parameters);
            // Error and Fatal both go to LogError; Fatal can only be reached through Log or
            // LogException.
            if (severity >= Severity.Error)
            {
                UnityEngine.Debug.LogError(text);
            }
            else if (severity == Severity.Warning)
            {
                UnityEngine.Debug.LogWarning(text);
            }
            else
            {
                UnityEngine.Debug.Log(text);
            }
        }

        /// <summary>
        /// Shared with GalterixLogger: "[module] message {key=value, ...}".
        /// </summary>
        public static string Format(string module, string message, Hashtable parameters)
        {
            StringBuilder sb = new StringBuilder("[" + module + "] " + message);
            // With null or empty parameters no braces are added, giving just "[Net] connected".
            if (parameters != null && parameters.Count > 0)
            {
                sb.Append(" {");
                bool first = true;
                // Hashtable enumeration order is unspecified, so pairs may not appear in the order
                // they were added.
                foreach (DictionaryEntry entry in parameters)
                {
                    sb.Append(first ? "" : ", ").Append(entry.Key).Append('=').Append(entry.Value);
                    first = false;
                }
                sb.Append('}');
            }
            return sb.ToString();
        }
    }
}
