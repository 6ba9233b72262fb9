using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bindings for one bag cell: amount, icon, quality frame, stars, the wrong-profession mark, the
/// better/worse-than-worn markers and the wear prompt.
/// </summary>
public class BackItemCellManifest
{
    [UIManifestComment("物品值")]
    public Text itemval;
    [UIManifestComment("物品图标")]
    public SImage photo;
    [UIManifestComment("物品背景")]
    public SImage photobg;
    [UIManifestComment("星级")]
    public Transform star;
    [UIManifestComment("职业不符")]
    public Transform discrepancy;
    [UIManifestComment("提升")]
    public Transform rise;
    [UIManifestComment("下降")]
    public Transform fall;
    [UIManifestComment("可穿戴提示")]
    public Transform prompt_tween;
}
