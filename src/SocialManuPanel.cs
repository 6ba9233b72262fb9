using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The menu of a player clicked in a social list: the player's portrait and name, and private chat,
/// which opens the chat with that player in LobbyFriendPanel and closes the menu.
/// </summary>
[XLua.Hotfix]
public class SocialManuPanel : UIBase
{
    [UIComponentManifest(typeof(SocialManuPanelManifest))]
    public string panelData;
    private SocialManuPanelManifest manifest;
    private string m_name;

    protected override void Init()
    {
        manifest = ReadManifest<SocialManuPanelManifest>(panelData);
        SetButton(manifest.chat, EventTriggerType.PointerClick, OnClickChat);
        SetButton(manifest.close, EventTriggerType.PointerClick, OnClickClose);
    }

    public void InitSocialPlayerInfo(int portrait, string name, long rguid)
    {
        m_name = name;
        SetText(manifest.playerName, name);
        FaceCfg face = ConfigManager.Get<FaceCfgLoader>().GetConfig(portrait);
        if (face != null)
        {
            SetPhoto(manifest.photo, face.Photo);
        }
    }

    /// <summary>Places the menu beside the clicked entry (its centre and half its size).</summary>
    public void SetBgTransform(Vector3 pos, float halfWidth, float halfHeight)
    {
        if (manifest.bg != null)
        {
            manifest.bg.position = pos + new Vector3(halfWidth, halfHeight, 0);
        }
    }

    void OnClickChat(EventTriggerType type, GameObject go)
    {
        LobbyFriendPanel panel = PanelManager.GetPanel<LobbyFriendPanel>("LobbyFriendPanel");
        PanelManager.ClosePanel(panelName);
        if (panel != null)
        {
            panel.OnClickChatFriend(m_name);
        }
    }

    void OnClickClose(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel(panelName);
    }
}
