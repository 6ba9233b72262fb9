/*
 * Base for pooled icons: it carries the asset name, bundle path, pending load and state. Destroy
 * marks it expired, which IconManager's Update uses to recycle it, and unloads the bundle of any
 * load.
 */
using UnityEngine;

[XLua.Hotfix]
public class IconObject
{
    protected AMLoadAssetOperation asyncLoadOp;
    protected IconStates state;
    

    public string assetName { get; set; }
    public string assetBundlePath { get; set; }
    public bool Expired { get { return state == IconStates.Expired; } }

    public virtual void LoadAsset()
    {
        state = IconStates.Initial;
    }

    public virtual void Update()
    {

    }

    public virtual void Destroy()
    {
        state = IconStates.Expired;
        if (asyncLoadOp != null)
        {
            asyncLoadOp.UnloadAssetBundle();
            asyncLoadOp = null;
        }
    }
}
