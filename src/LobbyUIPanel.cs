/*
 * Shows the main player's name, coins, portrait and rank from its NetObject properties and redraws
 * all of them whenever one of those five changes. The world chat view mirrors ChatModuleManager's
 * world list: OnStart shows its newest rows, and each world ChatData event re-fetches the list and
 * adds one row. Init binds the manifest and chat handler before OnStart resumes the view. Register
 * and UnRegister use m_player, which only OnStart sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;

/// <summary>
/// The lobby screen: the player's name, portrait, rank and coins (kept up to date from the player's
/// properties), the world chat, the mode list that OpenMode shows and hides, and the buttons that
/// open the friends panel and the garage.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class LobbyUIPanel : UIBase
{
    [UIComponentManifest(typeof(LobbyUIPanelManifest))]
    public string panelData;
    private LobbyUIPanelManifest manifest;
    /// <summary>
    /// This field is replaced by ChatModuleManager's list each time, never appended to.
    /// </summary>
    private List<ChatData> m_chatList = new List<ChatData>();
    private NetObject m_player;

    protected override void Init()
    {
        manifest = ReadManifest<LobbyUIPanelManifest>(panelData);
        SetButton(manifest.OpenMode.GetComponent<TriggerListener>(), EventTriggerType.PointerClick, OnClickOpenMode);
        manifest.chatView.ItemShowHandler = OnChatShow;
        // The view shows nothing until OnStart's Resume.
        manifest.chatView.totalCount = 0;
    }

    protected override void OnStart()
    {
        m_player = NetObjectManager.MainPlayer;
        // The mode list starts hidden; OnClickOpenMode flips it on each click.
        SetActive(manifest.AllModes.gameObject, false);
        ShowPlayer();
        m_chatList = ChatModuleManager.GetChatData(CHAT_CHANNEL.World);
        // The view is capped at maxCount. With 120 messages and maxCount 50 it shows 50 rows, the
        // newest ones (see OnChatShow).
        manifest.chatView.Resume(Mathf.Min(m_chatList.Count, manifest.chatView.maxCount));
    }

    protected override void Register()
    {
        m_player.RegisterPropertyChange(OnPlayerPropertyChange);
        GameEventManager.RegisterEvent(GameEventTypes.ChatData, OnChatData);
    }

    protected override void UnRegister()
    {
        m_player.UnregisterPropertyChange(OnPlayerPropertyChange);
        GameEventManager.UnregisterEvent(GameEventTypes.ChatData, OnChatData);
    }

    void ShowPlayer()
    {
        SetText(manifest.roleName, m_player.GetProperty<string>("Name", null));
        SetText(manifest.SilverCoinValue, m_player.GetProperty<int>("SilverCoin", 0));
        SetText(manifest.GoldCoinValue, m_player.GetProperty<int>("GoldCoin", 0));
        // A portrait id with no config leaves the photo as it was.
        FaceCfg face = ConfigManager.Get<FaceCfgLoader>().GetConfig(m_player.GetProperty<int>("Portrait", 0));
        if (face != null)
        {
            SetPhoto(manifest.PlayerPhoto, face.Photo);
        }
        int rank = m_player.GetProperty<int>("PubgRank", 0);
        // The rank picks both keys: rank 3 gives the text "pubgrank_3" and the icon "rank_3".
        SetText(manifest.gradeText, GameItemUtil.GetLanguage("pubgrank_" + rank));
        SetPhoto(manifest.gradeIcon, "rank_" + rank);
    }

    void OnPlayerPropertyChange(NetObject netObj, string propName, object oldVal, object newVal)
    {
        // Other property changes are ignored. Any of these five redraws the whole block.
        if (propName == "SilverCoin" || propName == "GoldCoin" || propName == "Name" || propName == "Portrait" || propName == "PubgRank")
        {
            ShowPlayer();
        }
    }

    void OnClickOpenMode(EventTriggerType type, GameObject go)
    {
        SetActive(manifest.AllModes.gameObject, !manifest.AllModes.gameObject.activeSelf);
    }

    /// <summary>The friends button: opens LobbyFriendPanel on its friend list.</summary>
    public void OnClickFriends(EventTriggerType type, GameObject go)
    {
        // FriendPanelOpen is called only when the panel was opened.
        LobbyFriendPanel panel = PanelManager.OpenPanel<LobbyFriendPanel>("LobbyFriendPanel", UILAYER.NORMAL);
        if (panel != null)
        {
            panel.FriendPanelOpen();
        }
    }

    /// <summary>The garage button: opens LobbyRobotSelectPanel.</summary>
    public void OnClickGarage(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("LobbyRobotSelectPanel", UILAYER.NORMAL);
    }

    /// <summary>Rows are the newest totalCount messages of the world channel.</summary>
    void OnChatShow(LoopViewPoolCell item, int index)
    {
        ChatInCityCell cell = item as ChatInCityCell;
        cell.Reset();
        // Row index maps to the tail of the list. With Count 120 and totalCount 50, index 0 reads
        // item 70 and index 49 reads item 119.
        ChatData data = m_chatList[m_chatList.Count - manifest.chatView.totalCount + index];
        cell.SetChannel(CHAT_CHANNEL.World);
        SetText(cell.cellmanifest.channelIcon, GetLanguageText("chat_channel_" + (int)CHAT_CHANNEL.World));
        SetText(cell.cellmanifest.text, data.speakerName + ": " + data.text);
        // The cell is renamed to its row index, since pooled cells are reused for any row.
        cell.name = index.ToString();
        cell.LayoutRebuild();
    }

    void OnChatData(GameEventTypes eventType, object[] args)
    {
        // args[0] is the channel; messages on any other channel leave the view alone.
        if ((CHAT_CHANNEL)args[0] != CHAT_CHANNEL.World)
        {
            return;
        }
        m_chatList = ChatModuleManager.GetChatData(CHAT_CHANNEL.World);
        // The list is re-fetched before the row is added, so OnChatShow's tail mapping includes
        // the new message.
        manifest.chatView.AddItem();
    }
}
