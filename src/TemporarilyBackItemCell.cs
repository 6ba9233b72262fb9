/*
 * A pooled scroll cell for one surplus-bag item, showing its icon, quality frame and amount. It
 * exposes its manifest through cellmanifest for the panel to fill.
 */
using UnityEngine.UI;
using XLua;

public class TemporarilyBackItemCellManifest
{
    [UIManifestComment("物品图标")]
    public SImage photo;
    [UIManifestComment("物品背景")]
    public SImage photobg;
    [UIManifestComment("物品值")]
    public Text itemval;
    
}

[Hotfix(HotfixFlag.Stateless)]
public class TemporarilyBackItemCell : LoopViewPoolCell
{
    
    [UIComponentManifest(typeof(TemporarilyBackItemCellManifest))]
    public string panelData;

    private TemporarilyBackItemCellManifest m_manifest;
    public override void Init()
    {
        m_manifest = ReadManifest<TemporarilyBackItemCellManifest>(panelData);
    }

    public TemporarilyBackItemCellManifest cellmanifest { get{ return m_manifest;} }
    /// <summary>
    /// Blanks the frame, hides the icon and clears the amount so a recycled cell shows nothing when
    /// its slot is empty.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        m_manifest.photobg.SetSpriteName(string.Empty);
        m_manifest.photo.gameObject.SetActive(false);
        m_manifest.itemval.text = string.Empty;
    }
}
