// Stand-in for the engine's SystemInfo: this machine, seen as a desktop.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public sealed partial class SystemInfo
    {
        /// <summary>
        /// Always Desktop, where Unity reports the real device type.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
    }
}
