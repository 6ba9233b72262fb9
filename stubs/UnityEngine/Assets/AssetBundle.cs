// Stand-in for UnityEngine.AssetBundle, AssetBundleCreateRequest and AssetBundleRequest (engine stand-in): a bundle is
// a FOLDER (e.g. Assets/StreamingAssets/config.bundle/); an absent folder opens as an empty bundle, whose art
// loads as placeholders. Assets are found by relative path or file name, with or without extension, any case.
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> s_loaded = new Dictionary<string, AssetBundle>(StringComparer.OrdinalIgnoreCase);
        readonly string m_folder;
        readonly Dictionary<string, string> m_files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> m_names = new List<string>();
        readonly Dictionary<(string, Type), Object> m_cache = new Dictionary<(string, Type), Object>();

        AssetBundle(string folder)
        {
            m_folder = folder;
            name = Path.GetFileName(folder);
            // A folder that does not exist still gives an empty bundle, while Unity returns null
            // for a bundle file that is not there.
            if (!Directory.Exists(folder)) return;
            foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                if (f.EndsWith(".meta")) continue;
                string rel = Path.GetRelativePath(folder, f).Replace('\\', '/');
                if (rel.EndsWith(".prefab.json", StringComparison.OrdinalIgnoreCase)) rel = rel.Substring(0, rel.Length - 5);
                m_names.Add(rel.ToLowerInvariant());
                string noExt = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                foreach (string key in new[] { rel, noExt, Path.GetFileName(rel), Path.GetFileName(noExt) })
                    if (!m_files.ContainsKey(key)) m_files[key] = f;
            }
        }

        public static AssetBundle LoadFromFile(string path) { return LoadFromFile(path, 0u, 0ul); }
        /// <summary>
        /// The crc and offset are ignored, while Unity checks the crc and starts reading the bundle
        /// at that byte offset.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            string full = Path.GetFullPath(path.StartsWith("file://") ? path.Substring(7) : path);
            if (s_loaded.TryGetValue(full, out AssetBundle open) && open)
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            return s_loaded[full] = new AssetBundle(full);
        }

        public T LoadAsset<T>(string assetName) where T : Object { return (T)LoadAsset(assetName, typeof(T)); }
        public Object LoadAsset(string assetName, Type type)
        {
            type = type ?? typeof(Object);
            if (m_cache.TryGetValue((assetName, type), out Object cached) && cached) return cached;
            Object o = m_files.TryGetValue(assetName, out string file) ? AssetLoader.FromFile(file, type) : AssetLoader.Missing(assetName, type);
            if (o != null) m_cache[(assetName, type)] = o;
            return o;
        }

        public AssetBundleRequest LoadAssetAsync(string assetName, Type type)
        {
            var req = new AssetBundleRequest();
            Player.NextFrame(() => { req.asset = LoadAsset(assetName, type); req.StandInComplete(); });
            return req;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            s_loaded.Remove(m_folder);
            if (unloadAllLoadedObjects) foreach (Object o in m_cache.Values) if (o) DestroyImmediate(o);
            m_cache.Clear();
            m_destroyed = true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
