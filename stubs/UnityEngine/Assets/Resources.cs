// Stand-in for UnityEngine.Resources (engine stand-in): loads from Assets/Resources (beside Assets/StreamingAssets,
// see Application.dataPath) by path without extension; see StandIn.AssetLoader for what a file or a missing asset gives.
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (s_cache.TryGetValue((path, type), out Object cached) && cached) return cached;
            string file = Find(path, type);
            Object o = file != null ? AssetLoader.FromFile(file, type) : AssetLoader.Missing(path, type);
            if (o != null) s_cache[(path, type)] = o;
            return o;
        }

        // A file named path plus any extension; prefabs first when a GameObject or component is asked, text first otherwise.
        static string Find(string path, Type type)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            bool wantPrefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string text = null, prefab = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                if (!string.Equals(AssetLoader.AssetName(f), name, StringComparison.OrdinalIgnoreCase)) continue;
                if (f.EndsWith(".prefab.json", StringComparison.OrdinalIgnoreCase)) prefab = prefab ?? f;
                else if (!f.EndsWith(".meta")) text = text ?? f;
            }
            return wantPrefab ? prefab ?? text : text ?? prefab;
        }
    }
}
