// Stand-in for the Unity engine: SystemInfo, describing this machine.
using System;

namespace UnityEngine
{
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "stand-in-" + Environment.MachineName; } }
        public static string deviceModel { get { return "Stand-in device"; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        /// <summary>
        /// This is always 0 here, while Unity reports the processor frequency in MHz.
        /// </summary>
        public static int processorFrequency { get { return 0; } }
    }
}
