using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bindings for one robot cell of the garage list.
/// </summary>
public class RobotCellManifest
{
    [UIManifestComment("机甲图片")]
    public SImage Photo;
    [UIManifestComment("机甲名")]
    public Text Name;
    [UIManifestComment("购买")]
    public Transform buy;
    [UIManifestComment("购买文字")]
    public Text buyText;
    [UIManifestComment("未开放")]
    public Transform Unload;
}
