/*
 * Icon object that loads a Sprite asynchronously from the bundle IconManager maps its asset name
 * to. isLoaded and sprite read the pending load, and sprite stays null until it finishes. An
 * unmapped asset makes LoadAsset destroy the object, which marks it expired.
 */
using UnityEngine;

public class SpriteObject : IconObject
{
    public bool isLoaded
    {
        get
        {
            if (asyncLoadOp == null)
                return false;
            return asyncLoadOp.IsDone();
        }
    }

    public override void LoadAsset()
    {
        base.LoadAsset();
        assetBundlePath = IconManager.GetBundlePath(assetName);
        if (string.IsNullOrEmpty(assetBundlePath))
        {
            Destroy();
            return;
        }
        asyncLoadOp = AssetBundleManager.LoadAssetAsync(assetBundlePath, assetName, typeof(Sprite));
    }

    public Sprite sprite
    {
        get
        {
            if (asyncLoadOp != null && asyncLoadOp.IsDone())
                return asyncLoadOp.GetAsset<Sprite>();
            return null;
        }
    }
}
