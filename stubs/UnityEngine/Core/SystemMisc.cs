// Stand-in for UnityEngine.SystemInfo, Caching, LayerMask and UnityEngine.Profiling.Profiler (engine stand-in):
// the host's values, stored settings, a layer table (Unity's built-in layers, others numbered from 8 on first use).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("STANDIN_DEVICE_ID");
                return !string.IsNullOrEmpty(id) ? id : "standin-" + ((uint)Environment.MachineName.GetHashCode()).ToString("x8");
            }
        }
        public static string deviceModel { get { return "StandIn PC"; } }
    }

    public static class Caching
    {
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
    }

    public struct LayerMask
    {
        static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public int value { get; set; }

        /// <summary>
        /// An unknown name is added here as a new layer (numbered 8 and up, to at most 31), while
        /// Unity returns -1 for any name not defined in the project's layer settings.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = s_names.IndexOf(layerName);
            if (i >= 0) return i;
            if (s_names.Count >= 32) return -1;
            s_names.Add(layerName);
            return s_names.Count - 1;
        }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        static uint s_tempAllocator = 4 * 1024 * 1024;
        public static uint GetTempAllocatorSize() { return s_tempAllocator; }
        public static bool SetTempAllocatorRequestedSize(uint size) { s_tempAllocator = size; return true; }
    }
}
