/*
 * Pooled overhead cell with a child transform, slider and name label; Init fills the manifest from
 * panelData and Reset clears the name before reuse.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 头顶信息
/// </summary>
public class ModelTopCellManifest
{
    [UIManifestComment("子对象")]
    public Transform monsterTran;
    [UIManifestComment("滑动器")]
    public Slider slider;
    [UIManifestComment("名字")]
    public Text nameText;
}

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ModelTopCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(ModelTopCellManifest))]
    public string panelData;

    ModelTopCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = this.ReadManifest<ModelTopCellManifest>(panelData);
    }

    public ModelTopCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }
    /// <summary>
    /// Clears only the name; slider and child keep their state.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        m_manifest.nameText.text = string.Empty;
    }
}
