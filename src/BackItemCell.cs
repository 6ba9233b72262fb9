using UnityEngine;

/// <summary>
/// Pooled cell for one bag slot. Reset clears the amount, icon, frame and stars and hides the
/// markers, so a reused cell shows nothing of its last slot.
/// </summary>
public class BackItemCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(BackItemCellManifest))]
    public string panelData;

    private BackItemCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = ReadManifest<BackItemCellManifest>(panelData);
    }

    public BackItemCellManifest cellmanifest
    {
        get { return m_manifest; }
    }

    public override void Reset()
    {
        base.Reset();
        m_manifest.itemval.text = string.Empty;
        m_manifest.photo.SetSpriteName(string.Empty);
        m_manifest.photobg.SetSpriteName(string.Empty);
        TransformUtil.SetChildActive(m_manifest.star, 0);
        m_manifest.discrepancy.gameObject.SetActive(false);
        m_manifest.rise.gameObject.SetActive(false);
        m_manifest.fall.gameObject.SetActive(false);
        m_manifest.prompt_tween.gameObject.SetActive(false);
    }
}
