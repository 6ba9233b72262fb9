using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;

/// <summary>
/// The chat window: a tab per channel, the shown channel's messages in a ChatControl (a row per
/// message, laid out for its speaker: own, other or system), and the input with its send button.
/// Opened with a CHAT_CHANNEL (the city chat line) it shows that channel, else World. Messages the
/// server sends (GameEventTypes.ChatData) are added to the list when they are on the shown channel.
/// </summary>
[Hotfix]
public class ChatUIPanel : UIBase
{
    /// <summary>The channels with a tab; private chat is held by the friends panel.</summary>
    static readonly CHAT_CHANNEL[] TabChannels = { CHAT_CHANNEL.World, CHAT_CHANNEL.Team, CHAT_CHANNEL.Guild, CHAT_CHANNEL.System };

    [UIComponentManifest(typeof(ChatUIPanelManifest))]
    public string panelData;
    private ChatUIPanelManifest manifest;
    private CHAT_CHANNEL m_channel;
    private List<ChatData> m_chatList = new List<ChatData>();

    public CHAT_CHANNEL channel
    {
        get { return m_channel; }
    }

    protected override void Init()
    {
        manifest = ReadManifest<ChatUIPanelManifest>(panelData);
        SetButton(manifest.sendBtn, EventTriggerType.PointerClick, OnSend);
        SetButton(manifest.closeBtn, EventTriggerType.PointerClick, OnCloseBtn);
        SetButton(manifest.trumpetBtn, EventTriggerType.PointerClick, OnTrumpet);
        SetButton(manifest.emoticonBtn, EventTriggerType.PointerClick, OnEmoticon);
        SetButton(manifest.chatscrollctr, EventTriggerType.PointerClick, OnScrollCtr);
        manifest.tabscrollview.ItemShowHandler = OnTabShow;
        manifest.chatControl.ItemShowHandler = OnChatShow;
        manifest.chatControl.totalCount = 0;
    }

    protected override void OnStart()
    {
        m_channel = m_data != null && m_data.Length > 0 && m_data[0] is CHAT_CHANNEL ? (CHAT_CHANNEL)m_data[0] : CHAT_CHANNEL.World;
        SetActive(manifest.face.gameObject, false);
        SetActive(manifest.voiceObj.gameObject, false);
        manifest.chatInput.text = string.Empty;
        manifest.tabscrollview.Resume(TabChannels.Length);
        ShowChannel(m_channel);
        manifest.chatTween.Play();
    }

    protected override void Register()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ChatData, OnChatData);
    }

    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ChatData, OnChatData);
    }

    void ShowChannel(CHAT_CHANNEL chatChannel)
    {
        m_channel = chatChannel;
        m_chatList = ChatModuleManager.GetChatData(chatChannel);
        manifest.chatControl.Resume(m_chatList.Count);
        manifest.tabscrollview.Refresh(0);
    }

    void OnTabShow(LoopViewPoolCell item, int index)
    {
        ChatTabCell cell = item as ChatTabCell;
        CHAT_CHANNEL tab = TabChannels[index];
        SetText(cell.cellmanifest.btnlabel, GetLanguageText("chat_channel_" + (int)tab));
        SetButton(cell.selectbtn, EventTriggerType.PointerClick, OnTabClick, tab);
        if (tab == m_channel)
        {
            cell.selectbtn.DoSelect();
        }
        else
        {
            cell.selectbtn.DoDeselect();
        }
    }

    void OnTabClick(EventTriggerType type, GameObject go)
    {
        TriggerListener listener = go.GetComponent<TriggerListener>();
        CHAT_CHANNEL tab = (CHAT_CHANNEL)listener.userData;
        if (tab != m_channel)
        {
            ShowChannel(tab);
        }
    }

    /// <summary>
    /// Binds row index of the list; the list's rows are the newest totalCount messages.
    /// </summary>
    void OnChatShow(LoopViewPoolCell item, int index)
    {
        ChatContentCell cell = item as ChatContentCell;
        cell.Reset();
        ChatData data = m_chatList[m_chatList.Count - manifest.chatControl.totalCount + index];
        ChatContentChildCell childcell = cell.GetChild<ChatContentChildCell>((int)data.speaker);
        if (data.isVoice)
        {
            childcell.SetVoiceMsg(data.text, data.voiceDuration, data.voiceURL);
            if (childcell.cellmanifest.voiceLayout != null)
            {
                SetButton(childcell.cellmanifest.voiceLayout.GetComponent<TriggerListener>(), EventTriggerType.PointerClick, childcell.PlayAudio);
            }
        }
        else
        {
            SetActive(childcell.cellmanifest.voiceLayout == null ? null : childcell.cellmanifest.voiceLayout.gameObject, false);
            childcell.SetMsg(data.text);
        }
        SetText(childcell.cellmanifest.roleName, data.speaker == CHAT_SPEAKER.SYSTEM ? GetLanguageText("chat_channel_" + (int)CHAT_CHANNEL.System) : data.speakerName);
        cell.name = index.ToString();
        cell.LayoutRebuild();
    }

    void OnChatData(GameEventTypes eventType, object[] args)
    {
        if ((CHAT_CHANNEL)args[0] != m_channel)
        {
            return;
        }
        m_chatList = ChatModuleManager.GetChatData(m_channel);
        manifest.chatControl.AddItem();
    }

    /// <summary>
    /// Sends the input on the shown channel (not on System, where only the server speaks); an empty
    /// input is refused by ChatModuleManager.
    /// </summary>
    void OnSend(EventTriggerType type, GameObject go)
    {
        if (m_channel == CHAT_CHANNEL.System)
        {
            GameItemUtil.ShowSystemMessageByLanguage("chat_system_readonly");
            return;
        }
        QuickVarList varList = QuickVarList.Get();
        varList.WriteInt32((int)m_channel);
        varList.WriteString(manifest.chatInput.text.Trim());
        if (ChatModuleManager.SendToServerChat(varList))
        {
            manifest.chatInput.text = string.Empty;
        }
    }

    void OnCloseBtn(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel("ChatUIPanel");
    }

    /// <summary>Shows or hides the voice input hint.</summary>
    void OnTrumpet(EventTriggerType type, GameObject go)
    {
        SetActive(manifest.voiceObj.gameObject, !manifest.voiceObj.gameObject.activeSelf);
    }

    /// <summary>Shows or hides the emoticon view.</summary>
    void OnEmoticon(EventTriggerType type, GameObject go)
    {
        SetActive(manifest.face.gameObject, !manifest.face.gameObject.activeSelf);
    }

    /// <summary>Jumps to the newest message.</summary>
    void OnScrollCtr(EventTriggerType type, GameObject go)
    {
        manifest.chatControl.ToEnd();
    }
}
