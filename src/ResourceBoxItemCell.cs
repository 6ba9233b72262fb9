/*
 * Holds the UI references of one reusable item cell in a pooled loop view; Init reads them from
 * panelData, and cellManifest exposes them to the code that fills the cell.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

public class ResourceBoxItemCellManifest
{

    [UIManifestComment("物品图标")]
    public SImage photo;

    [UIManifestComment("物品名字")]
    public Text name;

    [UIManifestComment("物品数量物体")]
    public Transform numberTra;

    [UIManifestComment("物品数量")]
    public Text number;

    [UIManifestComment("物品品质")] 
    public Transform numberQua;
}

[Hotfix]
public class ResourceBoxItemCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(ResourceBoxItemCellManifest))]
    public string panelData;


    ResourceBoxItemCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = ReadManifest<ResourceBoxItemCellManifest>(panelData);
    }
    public ResourceBoxItemCellManifest cellManifest
    {
        get { return m_manifest; }
    }
    /// <summary>
    /// Hides the icon's parent object when the cell is reused, so a recycled cell shows no stale
    /// item until it is filled again.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        m_manifest.photo.transform.parent.gameObject.SetActive(false);
    }
}
