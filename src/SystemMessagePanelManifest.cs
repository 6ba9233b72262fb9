/*
 * Control references for the system message panel: three tip text slots under a parent transform,
 * and the scrolling broadcast banner with its text node and SimpleTween.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemMessagePanelManifest
{
    [UIManifestComment("提示文字0")]
    public Text m_systemText0;
    [UIManifestComment("提示文字1")]
    public Text m_systemText1;
    [UIManifestComment("提示文字2")]
    public Text m_systemText2;
    [UIManifestComment("提示栏(子节点为三个提示)")]
    public Transform system;
    [UIManifestComment("滚动公告")]
    public Transform m_tips;
    [UIManifestComment("滚动公告文字")]
    public Text m_tipsText;
    /// <summary>
    /// Kept apart from m_tipsText as a Transform for moving the banner text.
    /// </summary>
    [UIManifestComment("滚动公告文字节点")]
    public Transform m_tipsTextTransform;
    [UIManifestComment("滚动公告动画")]
    public SimpleTween m_tipsTween;
}
