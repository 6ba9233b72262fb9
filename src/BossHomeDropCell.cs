/*
 * A pooled cell showing one drop item with its icon, quality frame, stars and count. It keeps the
 * item id so a tap on the icon opens that item's tips. Reset hides every star and clears the
 * frame, so a reused cell shows none of the previous item's quality.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;

public class BossHomeDropCellManifest
{
    [UIManifestComment("掉落写真")]
    public SImage icon;

    [UIManifestComment("frame品质框")]
    public SImage frame;

    [UIManifestComment("星星Go")]
    public Transform starGo;

    [UIManifestComment("数量")]
    public UnityEngine.UI.Text count;
}

[Hotfix]
public class BossHomeDropCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(BossHomeDropCellManifest))]
    public string panelData;
    BossHomeDropCellManifest m_manifest;

    /// <summary>
    /// Stays 0 until SetItemID is called; ClickIcon uses whatever id was set last.
    /// </summary>
    private int item_id;

    public override void Init()
    {
        m_manifest = ReadManifest<BossHomeDropCellManifest>(panelData);
    }

    public BossHomeDropCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }

    public override void Reset()
    {
        base.Reset();
        // Hides all star children rather than a fixed number, so the prefab decides how many stars
        // exist.
        for (int i = 0; i < m_manifest.starGo.childCount; i++)
        {
            Transform tf = m_manifest.starGo.GetChild(i);
            tf.gameObject.SetActive(false);
        }
        m_manifest.frame.SetSpriteName(string.Empty);
    }

    public void SetItemID(int id)
    {
        item_id = id;
    }

    public void SetItemValue(string value)
    {
        m_manifest.count.text = value;
    }

    /// <summary>
    /// Event-trigger signature; the event type and object are ignored.
    /// </summary>
    public void ClickIcon(EventTriggerType type, GameObject go)
    {
        TipsUtil.OnlyShowTipsByID(item_id, null);
    }
}
