/*
 * Pooled overhead cell holding one text label; Init fills the manifest from panelData, and Reset
 * only runs the base reset, leaving the text as is.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 头顶entity信息
/// </summary>
public class ModelTopImageCellManifest
{
    public Text startName;

}

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ModelTopImageCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(ModelTopImageCellManifest))]
    public string panelData;

    ModelTopImageCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = this.ReadManifest<ModelTopImageCellManifest>(panelData);
    }

    public ModelTopImageCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }
    public override void Reset()
    {
        base.Reset();
    }
}
