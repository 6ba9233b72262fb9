// Stand-in for UnityEngine.Application (engine stand-in): paths from the working directory or STANDIN_ASSETS /
// STANDIN_PERSISTENT, stored settings; Quit asks StandIn.Player to stop.
using System;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public static partial class Application
    {
        static string s_dataPath, s_persistent;

        /// <summary>The Assets folder: STANDIN_ASSETS, else the first Assets folder holding StreamingAssets found
        /// walking up from the working directory, else ./Assets.</summary>
        public static string dataPath
        {
            get
            {
                if (s_dataPath != null) return s_dataPath;
                string env = Environment.GetEnvironmentVariable("STANDIN_ASSETS");
                if (!string.IsNullOrEmpty(env)) return s_dataPath = Path.GetFullPath(env);
                for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets", "StreamingAssets")))
                        return s_dataPath = Path.Combine(d.FullName, "Assets");
                return s_dataPath = Path.GetFullPath("Assets");
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        /// <summary>STANDIN_PERSISTENT, else a folder under the temp folder; created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_persistent != null) return s_persistent;
                string env = Environment.GetEnvironmentVariable("STANDIN_PERSISTENT");
                s_persistent = !string.IsNullOrEmpty(env) ? Path.GetFullPath(env) : Path.Combine(Path.GetTempPath(), "standin-persistent");
                Directory.CreateDirectory(s_persistent);
                return s_persistent;
            }
        }

        /// <summary>Forgets the cached paths (tests that change STANDIN_ASSETS / STANDIN_PERSISTENT).</summary>
        public static void StandInResetPaths() { s_dataPath = null; s_persistent = null; }

        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() { Player.QuitRequested = true; }
    }
}
