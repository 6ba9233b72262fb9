/*
 * Every load goes through TakeBundle, which opens a bundle on first use and adds one reference per
 * call. LoadAssetAsync hands that reference to an AMLoadAssetOperation, which gives it back once
 * through UnloadAssetBundle. LoadAsset holds one reference per path, which UnloadSyncLoadedBundle
 * releases. All state is static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Opens asset bundles (paths relative to the streaming assets, a patched copy under
/// persistentDataPath first) and counts their users: every load takes the bundle once, and the
/// bundle is unloaded when the last user gives it back.
/// </summary>
public class AssetBundleManager : MonoBehaviourSingleton<AssetBundleManager>
{
    /// <summary>
    /// One open bundle and the number of takes not yet given back.
    /// </summary>
    private class LoadedBundle
    {
        public AssetBundle bundle;
        public int refCount;
    }

    /// <summary>
    /// Keyed by the path string exactly as passed in.
    /// </summary>
    private static Dictionary<string, LoadedBundle> m_bundles = new Dictionary<string, LoadedBundle>();
    /// <summary>
    /// Paths LoadAsset has taken; each holds exactly one reference, however many sync loads reuse
    /// it.
    /// </summary>
    private static HashSet<string> m_syncLoaded = new HashSet<string>();

    public static AMLoadAssetOperation LoadAssetAsync(string bundlePath, string assetName, Type type)
    {
        // A failed open passes null, so the operation is done at once with a null asset and no
        // reference to give back.
        return new AMLoadAssetOperation(bundlePath, TakeBundle(bundlePath), assetName, type);
    }

    /// <summary>
    /// Loads at once; the bundle stays open until UnloadSyncLoadedBundle.
    /// </summary>
    public static T LoadAsset<T>(string bundlePath, string assetName) where T : UnityEngine.Object
    {
        AssetBundle bundle;
        // Example: two LoadAsset calls on one path leave refCount at 1, because the second reuses
        // the recorded bundle without taking it.
        if (m_syncLoaded.Contains(bundlePath))
        {
            bundle = m_bundles[bundlePath].bundle;
        }
        else
        {
            bundle = TakeBundle(bundlePath);
            if (bundle == null)
            {
                return null;
            }
            // Recorded only after a successful open, so a missing bundle is tried again next time.
            m_syncLoaded.Add(bundlePath);
        }
        return bundle.LoadAsset<T>(assetName);
    }

    public static void UnloadSyncLoadedBundle(string bundlePath)
    {
        // Remove is false for a path not held this way, so repeated calls give back at most one
        // reference.
        if (m_syncLoaded.Remove(bundlePath))
        {
            UnloadAssetBundle(bundlePath);
        }
    }

    public static void UnloadAssetBundle(string bundlePath)
    {
        LoadedBundle loaded;
        if (!m_bundles.TryGetValue(bundlePath, out loaded))
        {
            return;
        }
        // Example: two async operations and one sync load give refCount 3; the bundle closes on
        // the third give-back.
        loaded.refCount--;
        if (loaded.refCount <= 0)
        {
            // False unloads the bundle but keeps the assets already loaded from it.
            loaded.bundle.Unload(false);
            m_bundles.Remove(bundlePath);
        }
    }

    private static AssetBundle TakeBundle(string bundlePath)
    {
        LoadedBundle loaded;
        if (!m_bundles.TryGetValue(bundlePath, out loaded))
        {
            // A patched file or directory under persistentDataPath wins over the streaming assets
            // copy.
            string path = Path.Combine(Application.persistentDataPath, bundlePath);
            if (!File.Exists(path) && !Directory.Exists(path))
            {
                path = Path.Combine(Application.streamingAssetsPath, bundlePath);
            }
            AssetBundle bundle = AssetBundle.LoadFromFile(path);
            // No entry is added on failure, so nothing is counted.
            if (bundle == null)
            {
                Debug.LogWarning("AssetBundleManager: no bundle " + bundlePath);
                return null;
            }
            loaded = new LoadedBundle();
            loaded.bundle = bundle;
            m_bundles.Add(bundlePath, loaded);
        }
        loaded.refCount++;
        return loaded.bundle;
    }
}
