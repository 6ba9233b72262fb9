/// <summary>
/// Where a UI preview's prefab comes from: the bundle (relative to the streaming assets) and the
/// asset in it.
/// </summary>
public class ClientModelAssetBundleInfo
{
    public string bundlePath;
    public string assetName;
}
