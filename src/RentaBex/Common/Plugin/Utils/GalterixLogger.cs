/*
 * Logger of the REST and cross-promotion code: writes "[module] message {key=value, ...}" to the
 * engine's log at the matching level.
 */
using System.Collections;

namespace RentaBex.Common.Plugin.Utils
{
    /// <summary>
    /// No severity filter here: AsmoLogger.LogLevel is ignored and every call is written.
    /// </summary>
    public static class GalterixLogger
    {
        /// <summary>
        /// Debug and Info both use Debug.Log, so the engine log shows them at the same level.
        /// </summary>
        public static void Debug(string module, string message, Hashtable parameters = null)
        {
            UnityEngine.Debug.Log(AsmoLogger.Format(module, message, parameters));
        }

        public static void Info(string module, string message, Hashtable parameters = null)
        {
            UnityEngine.Debug.Log(AsmoLogger.Format(module, message, parameters));
        }

        public static void Warning(string module, string message, Hashtable parameters = null)
        {
            // Only the engine call differs between methods; the text comes from AsmoLogger.Format.
            UnityEngine.Debug.LogWarning(AsmoLogger.Format(module, message, parameters));
        }

        public static void Error(string module, string message, Hashtable parameters = null)
        {
            UnityEngine.Debug.LogError(AsmoLogger.Format(module, message, parameters));
        }
    }
}
