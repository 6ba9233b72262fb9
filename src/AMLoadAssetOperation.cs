using System;
using UnityEngine;

/// <summary>
/// Loads one asset of a type from a bundle. GetAsset is null when the bundle or the asset is
/// missing or has another type.
/// </summary>
public class AMLoadAssetOperation : AMLoadOperation
{
    private AssetBundleRequest m_request;

    public AMLoadAssetOperation(string bundlePath, AssetBundle bundle, string assetName, Type type)
        : base(bundle != null ? bundlePath : null)
    {
        if (bundle != null)
        {
            m_request = bundle.LoadAssetAsync(assetName, type);
        }
    }

    public override bool IsDone()
    {
        return m_request == null || m_request.isDone;
    }

    public T GetAsset<T>() where T : UnityEngine.Object
    {
        return m_request == null ? null : m_request.asset as T;
    }
}
