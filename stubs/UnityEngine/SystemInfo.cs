// Stand-in for the engine's SystemInfo: this machine, seen as a desktop.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public sealed partial class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceUniqueIdentifier { get { return Environment.MachineName + "-" + Environment.UserName; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }
}
