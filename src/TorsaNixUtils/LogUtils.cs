/*
 * Writes a message to the engine's log, prefixed with its channel, e.g. "[Nordadex] text".
 */
using UnityEngine;

namespace TorsaNixUtils
{
    public static class LogUtils
    {
        public static void Log(MyLogType type, string message)
        {
            Debug.Log("[" + type + "] " + message);
        }
    }
}
