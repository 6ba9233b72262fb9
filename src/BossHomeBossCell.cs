/*
 * Declares the UI parts of one boss entry in a pooled list, namely the icon, level text, selection
 * frame, countdown and notice objects. The cell loads them in Init and exposes them through
 * cellmanifest so the list code can fill them.
 */
using UnityEngine;
using XLua;

public class BossHomeBossCellManifest
{
    [UIManifestComment("Boss写真")]
    public SImage icon;

    [UIManifestComment("等级Text")]
    public UnityEngine.UI.Text levelText;

    [UIManifestComment("选择框")]
    public Transform selectGo;

    [UIManifestComment("倒计时Go")]
    public Transform timeGo;

    [UIManifestComment("关注Go")]
    public Transform noticeGo;
}

[Hotfix]
public class BossHomeBossCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(BossHomeBossCellManifest))]
    public string panelData;
    BossHomeBossCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = ReadManifest<BossHomeBossCellManifest>(panelData);
    }

    public BossHomeBossCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }

    /// <summary>
    /// Adds no clearing of its own, so whoever fills a reused cell must set every part again.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
    }
}
