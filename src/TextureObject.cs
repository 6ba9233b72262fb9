/*
 * Loads a Texture for its asset name from the bundle path IconManager gives. isLoaded reports
 * whether the pending load is done, and texture returns null until then. When no bundle is mapped,
 * LoadAsset destroys the object, marking it expired.
 */
using UnityEngine;

[XLua.Hotfix]
public class TextureObject : IconObject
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
        asyncLoadOp = AssetBundleManager.LoadAssetAsync(assetBundlePath, assetName, typeof(Texture));
    }

    public Texture texture
    {
        get
        {
            if (asyncLoadOp != null && asyncLoadOp.IsDone())
                return asyncLoadOp.GetAsset<Texture>();
            return null;
        }
    }
}
