using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Control references of SocialManuPanel, the menu shown by a clicked friend.
/// </summary>
public class SocialManuPanelManifest
{
    [UIManifestComment("背景")]
    public RectTransform bg;
    [UIManifestComment("头像")]
    public SImage photo;
    [UIManifestComment("名字")]
    public Text playerName;
    [UIManifestComment("私聊")]
    public TriggerListener chat;
    [UIManifestComment("关闭")]
    public TriggerListener close;
}
