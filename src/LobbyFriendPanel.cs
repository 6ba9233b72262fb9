/*
 * Runs the lobby's social panel: the friend list, incoming friend requests, player search,
 * one-to-one chat and the mailbox. Friend, request and letter data are read row by row from
 * records on the main player into lists, and these lists feed the recycling scroll views through
 * the ItemShowHandler callbacks bound in Init. Button handlers switch which sub-views are active
 * and send friend, chat and letter operations as custom network messages. Replies come back
 * through the record-change, chat-event and server-message callbacks in Register. The selected
 * friend in info must be set by OnClickFriend before chat is opened or sent. m_letterList and
 * m_selectMail must stay in step with the mail scroll view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;using System;
using XLua;

/// <summary>
/// Marks the class for XLua hotfix injection, so its methods can be replaced from Lua at runtime.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class LobbyFriendPanel : UIBase
{
    /// <summary>
    /// The serialized manifest data that Init passes to ReadManifest to build the typed manifest
    /// below.
    /// </summary>
    [UIComponentManifest(typeof(LobbyFriendPanelManifest))]
    public string panelData;
    public LobbyFriendPanelManifest manifest;
    /// <summary>
    /// Secret-chat messages for the open conversation, sorted by time; chatControl draws its rows
    /// from this list by index.
    /// </summary>
    List<ChatData> m_chatList = new List<ChatData>();
    /// <summary>
    /// Rows of friend_rec in record order; FriendShow and OnClickFriend index into it by
    /// scroll-view position.
    /// </summary>
    public List<friendInfo> FriendSList = new List<friendInfo>();
    List<friendRquestInfo> FriendRequestList = new List<friendRquestInfo>();
    CHAT_CHANNEL m_channelType = CHAT_CHANNEL.Secret;
    /// <summary>
    /// The friend last clicked in OnClickFriend; chat opening, sending and incoming-chat refresh
    /// all read its friendName, so it is null until a friend has been clicked.
    /// </summary>
    friendInfo info;
    [SerializeField]
    FriendText friendText;
    /// <summary>
    /// Column indexes of the RecvLetterRec record, read by E_Letter and the record-change callback;
    /// POST_TABLE_MAXCOL comes out as 12, the column count.
    /// </summary>
    enum E_LETR_COL_NAME
    {
        E_LETR_ID = 0,             //ID
        E_LETR_SENDER,             //发送者ID
        E_LETR_SENDER_RGUID,          //发送者角色guid
        E_LETR_LETTER_TYPE,           //信件类型
        E_LETR_LETTER_SUB_TYPE,    //信件子类型
        E_LETR_LETTER_TITLE,       //标题
        E_LETR_LETTER_CONTENT,      //内容
        E_LETR_GET_APDIX,           //是否领取附件 
        E_LETR_LETTER_APPENDIX,     //附件
        E_LETR_LETTER_DATE,         //时间
        E_LETR_READ_FLAG,           //是否已读
        E_LETR_LETTER_GETITEM_DATE, //领取附件时间
        POST_TABLE_MAXCOL
    }
    /// <summary>
    /// Cached in Init; every record read and the record-change registrations go through this
    /// object.
    /// </summary>
    NetObject mPlayer = null;
    protected override void Init()
    {
        // Binds the handlers and sets each list's totalCount to 0, so every list starts empty
        // until something calls Resume with a real count.
        manifest = ReadManifest<LobbyFriendPanelManifest>(panelData);
        mPlayer = NetObjectManager.MainPlayer;

        SetButton(manifest.sendingButton, EventTriggerType.PointerClick, OnSendServerCustom, null);

        manifest.FriendScrollView.ItemShowHandler = FriendShow;
        manifest.FriendScrollView.totalCount = 0;

        manifest.FriendRequestScrollView.ItemShowHandler = FriendRequestShow;
        manifest.FriendRequestScrollView.totalCount = 0;

        manifest.chatControl.ItemShowHandler = OnChatScrollViewCallback;
        manifest.chatControl.totalCount = 0;

        manifest.m_mailScrollView.totalCount = 0;
        manifest.m_mailScrollView.ItemShowHandler = OnMailShow;
    }

    protected override void OnStart()
    {
        GetLanguageText();
    }

    /// <summary>
    /// Localized labels are filled only while titleText is active; if it is inactive nothing is set
    /// and the call returns at once.
    /// </summary>
    protected override void GetLanguageText()
    {
        if (!friendText.titleText.gameObject.activeSelf)
            return;
        SetText(friendText.friendText, GetLanguageText("lfp_manu_friend"));
        SetText(friendText.friendText1, GetLanguageText("lfp_manu_friend"));
        SetText(friendText.addFriText, GetLanguageText("lfp_manu_add"));
        SetText(friendText.addFriText1, GetLanguageText("lfp_manu_add"));
        SetText(friendText.mailText, GetLanguageText("lfp_manu_mail"));
        SetText(friendText.mailText1, GetLanguageText("lfp_manu_mail"));
        SetText(friendText.titleText, GetLanguageText("lfp_myfriend_1"));
        SetText(friendText.mailTitleText, GetLanguageText("lfp_mail_list"));
        SetText(friendText.sendText, GetLanguageText("lfp_talk_send"));
        SetText(friendText.contentText, GetLanguageText("lfp_talk_input"));
        SetText(friendText.beAddText, GetLanguageText("lfp_friend_apply"));
        SetText(friendText.addText, GetLanguageText("lfp_friend_find"));
        SetText(friendText.beAddImaText, GetLanguageText("lfp_friend_apply"));
        SetText(friendText.addImaText, GetLanguageText("lfp_friend_find"));
        SetText(friendText.beAddTitleText, GetLanguageText("lfp_friend_apply"));
        SetText(friendText.addTitleText, GetLanguageText("lfp_friend_find"));
        SetText(friendText.inputText, GetLanguageText("lfp_friend_search_input"));
        SetText(friendText.buttonText, GetLanguageText("lfp_friend_find_1"));
        SetText(friendText.refreshText, GetLanguageText("lfp_friend_fresh"));
        SetText(friendText.mailContentTitleText, GetLanguageText("lfp_mail_content"));
        SetText(friendText.mailContentButtonText, GetLanguageText("lfp_mail_delete"));
    }

    /// <summary>
    /// Record names read by GetFriendSFromRec and GetFriendRequestFromRec; the column numbers used
    /// there are positions within these records.
    /// </summary>
    string friendRecName = "friend_rec";
    string friendRequestRecName = "friend_request_rec";

    /// <summary>
    /// Shows the friend tab with the requests, search and mail views hidden, reloads friend_rec,
    /// redraws the list and marks the friend trigger selected; OnChatData later checks that
    /// selection.
    /// </summary>
    public void FriendPanelOpen()
    {
        SetActive(manifest.bg.gameObject, true);
        SetActive(manifest.List.gameObject, true);
        SetActive(manifest.FriendList.gameObject, true);
        SetActive(manifest.Addedlist.gameObject, false);
        SetActive(manifest.InfoBar.gameObject, true);
        SetActive(manifest.BeAddedlist.gameObject, false);
        SetActive(manifest.FindFriendList.gameObject, false);
        SetActive(manifest.m_mailScrollView.transform.parent.gameObject, false);
        SetActive(manifest.mailContent.gameObject, false);
        GetFriendSFromRec();
        RefreshFriendSCrollView();
        manifest.friend.DoSelect();
        m_chatList.Clear();
    }

    /// <summary>
    /// Rebuilds FriendSList from friend_rec on each call; columns 0 to 10 plus 13 and 14 are read,
    /// and columns 11 and 12 are skipped.
    /// </summary>
    public void GetFriendSFromRec()
    {
        FriendSList.Clear();
        int nRow = mPlayer.GetRecordRowNum(friendRecName);
        for (int i = 0; i < nRow; i++)
        {
            friendInfo f = new friendInfo();
            f.friendName = GameConvert.StringConvert(mPlayer.GetRecordValue(friendRecName, i, 0));
            f.friendRGuid = GameConvert.LongConvert(mPlayer.GetRecordValue(friendRecName, i, 1));
            f.friendLevel = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRecName, i, 2));
            f.friendVipLevel = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRecName, i, 3));
            f.friendState = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRecName, i, 4));
            f.onlineTime = GameConvert.LongConvert(mPlayer.GetRecordValue(friendRecName, i, 5));
            f.friendRoleKey = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRecName, i, 6));
            f.friendFightPower = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRecName, i, 7));
            f.unionName = GameConvert.StringConvert(mPlayer.GetRecordValue(friendRecName, i, 8));
            f.titleID = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRecName, i, 9));
            f.friendProf = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRecName, i, 10));
            f.potrait = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRecName, i, 13));
            f.pubgRank = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRecName, i, 14));
            FriendSList.Add(f);
        }
    }

    public void RefreshFriendSCrollView()
    {
        // Resume takes the new row count, and the scroll view then calls FriendShow for each
        // visible index.
        manifest.FriendScrollView.Resume(FriendSList.Count);
        SetText(manifest.FriendNum,FriendSList.Count);
    }

    public void FriendShow(LoopViewPoolCell item,int index)
    {
        // The item is assumed to be a FriendCell; any other pooled type makes cell null here.
        FriendCell cell = item as FriendCell;
        friendInfo info = FriendSList[index];
        SetText(cell.cellmanifest.friendName, info.friendName);
        string stateStr = null;
        // State 0 picks state_dropline, 1 picks state_online, and any other value picks
        // state_offline.
        if (info.friendState == 0)
        {
            stateStr = GameItemUtil.GetLanguage("state_dropline");
        }
        else if (info.friendState == 1)
        {
            stateStr = GameItemUtil.GetLanguage("state_online");
        }
        else
        {
            stateStr = GameItemUtil.GetLanguage("state_offline");
        }
        SetText(cell.cellmanifest.friendState, stateStr);
        // Rank text and icon are keys built from pubgRank; for example, rank 3 gives "pubgrank_3"
        // and "rank_3".
        SetText(cell.cellmanifest.playerRank, GameItemUtil.GetLanguage("pubgrank_" + info.pubgRank));
        SetPhoto(cell.cellmanifest.rankIcon, "rank_" + info.pubgRank);
        FaceCfg headlineconfig = ConfigManager.Get<FaceCfgLoader>().GetConfig(info.potrait);
        // A portrait id with no FaceCfg entry leaves the photo as it was, which may be a picture
        // left from an earlier use of the pooled cell.
        if (headlineconfig != null)
        {
            SetPhoto(cell.cellmanifest.friendPhoto, headlineconfig.Photo);
        }
        // The index is stored in the object name so that click handlers can read the row back with
        // GameConvert.IntConvert(go.name).
        cell.gameObject.name = index.ToString();
    }

    void OnChatScrollViewCallback(LoopViewPoolCell item, int index)
    {
        ChatContentCell cell = item as ChatContentCell;
        // The pooled cell is reset first because it may still hold a message from another row.
        cell.Reset();
        ChatData data = m_chatList[index];
        // The speaker value, cast to int, picks which child layout of the cell draws this message.
        ChatContentChildCell childcell = cell.GetChild<ChatContentChildCell>((int)data.speaker);
        // Voice messages get only the voice data; the name and portrait are set for text messages
        // only.
        if (data.isVoice)
        {
            childcell.SetVoiceMsg(data.text, data.voiceDuration, data.voiceURL);
        }
        else
        {
            childcell.cellmanifest.text.text = data.text;
            SetText(childcell.cellmanifest.roleName, data.speakerName);
            FaceCfg headlineconfig = ConfigManager.Get<FaceCfgLoader>().GetConfig(data.potrait);
            if (headlineconfig != null)
            {
                SetPhoto(childcell.cellmanifest.roleImg, headlineconfig.Photo);
            }
        }
        cell.name = index.ToString();
        // Rebuilds the layout after the text changes, so the row's size matches its content.
        cell.LayoutRebuild();
    }

    /// <summary>
    /// Rebuilds FriendRequestList from friend_request_rec; the column layout differs from
    /// friend_rec, so for example the portrait is column 11 here but column 13 there.
    /// </summary>
    void GetFriendRequestFromRec()
    {
        FriendRequestList.Clear();
        int nRow = mPlayer.GetRecordRowNum(friendRequestRecName);
        for (int i = 0; i < nRow; i++)
        {
            friendRquestInfo f = new friendRquestInfo();
            f.friendName = GameConvert.StringConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 0));
            f.friendRGuid = GameConvert.LongConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 1));
            f.friendLevel = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 2));
            f.friendVipLevel = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 3));
            f.friendRoleKey = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 4));
            f.friendFightPower = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 5));
            f.unionName = GameConvert.StringConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 6));
            f.titleID = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 7));
            f.friendProf = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 8));
            f.friendTransfer = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 9));
            f.teamID = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 10));
            f.potrait = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 11));
            f.pubgRank = GameConvert.IntConvert(mPlayer.GetRecordValue(friendRequestRecName, i, 12));
            FriendRequestList.Add(f);
        }
    }
    
    public void OnClickFriend(EventTriggerType type, GameObject go)
    {
        // The clicked object's name carries the row index that FriendShow wrote; an index past the
        // end of the list is ignored.
        int pos = GameConvert.IntConvert(go.name);
        if (pos >= FriendSList.Count)
            return;
        // Stored in info, which chat opening and sending use afterwards.
        info = FriendSList[pos];

        SocialManuPanel panel = PanelManager.OpenPanel<SocialManuPanel>("SocialManuPanel", UILAYER.NORMAL);
        panel.InitSocialPlayerInfo(info.potrait, info.friendName, info.friendRGuid);
        RectTransform rect = go.transform.FindChild("Player").GetComponent<RectTransform>();
        // Places the popup using the "Player" child's world position and half its width and
        // height.
        panel.SetBgTransform(rect.position, rect.rect.width / 2, rect.rect.height / 2);
    }

    void RefreshFriendRequestScrollView()
    {
        manifest.FriendRequestScrollView.Resume(FriendRequestList.Count);
    }

    /// <summary>
    /// Draws one request row the same way FriendShow draws a friend, and writes the index into the
    /// object name for the agree and refuse handlers.
    /// </summary>
    void FriendRequestShow(LoopViewPoolCell item,int index)
    {
        FriendRequestCell cell = item as FriendRequestCell;

        friendRquestInfo info = FriendRequestList[index];
        SetText(cell.cellmanifest.playerName, info.friendName);
        SetText(cell.cellmanifest.beAdd, GameItemUtil.GetLanguage("lfp_friend_added"));

        SetText(cell.cellmanifest.playerRank, GameItemUtil.GetLanguage("pubgrank_" + info.pubgRank));
        SetPhoto(cell.cellmanifest.rankIcon, "rank_" + info.pubgRank);
        FaceCfg headlineconfig = ConfigManager.Get<FaceCfgLoader>().GetConfig(info.potrait);
        if (headlineconfig != null)
        {
            SetPhoto(cell.cellmanifest.playerPhoto, headlineconfig.Photo);
        }

        cell.gameObject.name = index.ToString();
    }

    /// <summary>
    /// Needs info to be set, since it reads info.friendName; the name argument only sets the header
    /// text.
    /// </summary>
    public void OnClickChatFriend(string name)
    {
        SetActive(manifest.playerChat.gameObject, true);
        SetText(manifest.peopleName, name);
        SetActive(manifest.chatControl.gameObject, true);
        m_chatList.Clear();
        // Combines the secret-chat entries found for the player's own name with those for the
        // friend, then sorts them by time.
        m_chatList = ChatModuleManager.GetSecretChatData(NetObjectManager.MainPlayer.GetProperty<string>("Name"));
        m_chatList.AddRange(ChatModuleManager.GetSecretChatData(info.friendName));
        m_chatList.Sort(SortIntegratedData);
        // Resume redraws the chat view for the new count.
        manifest.chatControl.Resume(m_chatList.Count);
    }
    /// <summary>
    /// Sorts by time, oldest first; for example, times 5 and 3 return 1, so the message at 3 comes
    /// first.
    /// </summary>
    int SortIntegratedData(ChatData data1, ChatData data2)
    {
        if (data1.time > data2.time)
        {
            return 1;
        }
        else if (data1.time < data2.time)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// The message is written as channel int, then trimmed input text, then trimmed friend name;
    /// info must already hold a friend. The input box is cleared after the send.
    /// </summary>
    void OnSendServerCustom(EventTriggerType type, GameObject go)
    {
        QuickVarList varList = QuickVarList.Get();
        varList.WriteInt32((int)m_channelType);
        varList.WriteString(manifest.chatInput.text.Trim());
        varList.WriteString(info.friendName.Trim());
        ChatModuleManager.SendToServerChat(varList);
        manifest.chatInput.text =string.Empty;
    }

    void OnChatData(GameEventTypes eventType, object[] args)
    {
        // args[0] holds the channel; events on any channel other than Secret are dropped.
        CHAT_CHANNEL chanel = (CHAT_CHANNEL)args[0];
        if (chanel != m_channelType)
        {
            return;
        }
        // Refreshes only while the friend trigger is selected and a friend has been chosen;
        // otherwise the next OnClickChatFriend rebuilds the list.
        if (manifest.triggerListenerGroup.selectedTrigger != manifest.friend || info == null)
        {
            return;
        }
        m_chatList.Clear();
        m_chatList = ChatModuleManager.GetSecretChatData(NetObjectManager.MainPlayer.GetProperty<string>("Name"));
        m_chatList.AddRange(ChatModuleManager.GetSecretChatData(info.friendName));
        m_chatList.Sort(SortIntegratedData);
        // After rebuilding the sorted list, AddItem extends the view by one row instead of
        // redrawing everything.
        manifest.chatControl.AddItem();
    }

    /// <summary>
    /// Switches to the friend tab, clearing the chat header and hiding the chat and mail views,
    /// then reloads friend_rec and redraws the list.
    /// </summary>
    public void OnClickShowFriend(EventTriggerType type, GameObject go)
    {
        SetActive(manifest.List.gameObject, true);
        SetActive(manifest.List.gameObject, true);
        SetActive(manifest.FriendList.gameObject, true);
        SetActive(manifest.Addedlist.gameObject, false);
        SetActive(manifest.InfoBar.gameObject, true);
        SetActive(manifest.BeAddedlist.gameObject, false);
        SetActive(manifest.FindFriendList.gameObject, false);
        SetText( manifest.peopleName,null);
        SetActive(manifest.chatControl.gameObject, false);
        SetActive(manifest.mailContent.gameObject, false);
        SetActive(manifest.m_mailScrollView.transform.parent.gameObject, false);
        GetFriendSFromRec();
        RefreshFriendSCrollView();
        m_chatList.Clear();
    }

    /// <summary>
    /// Switches to the requests tab with the "be added" sub-view shown and the search sub-view
    /// hidden, then reloads friend_request_rec and redraws it.
    /// </summary>
    public void OnClickShowAdd(EventTriggerType type, GameObject go)
    {
        SetActive(manifest.FriendList.gameObject, false);
        SetActive(manifest.Addedlist.gameObject, true);
        SetActive(manifest.InfoBar.gameObject, true);
        SetActive(manifest.BeAddedlist.gameObject, true);
        SetActive(manifest.FindFriendList.gameObject, false);
        SetActive(manifest.playerChat.gameObject, false);
        SetText(manifest.peopleName, null);
        SetActive(manifest.chatControl.gameObject, false);
        SetActive(manifest.mailContent.gameObject, false);
        SetActive(manifest.m_mailScrollView.transform.parent.gameObject, false);
        GetFriendRequestFromRec();
        RefreshFriendRequestScrollView();

        manifest.beAdd.DoSelect();
        manifest.find.DoDeselect();
        m_chatList.Clear();
    }

    /// <summary>
    /// Hides only the background and list roots; the lists and the cached data stay as they were.
    /// </summary>
    public void OnClickExit(EventTriggerType type, GameObject go)
    {
        SetActive(manifest.bg.gameObject, false);
        SetActive(manifest.List.gameObject, false);
    }

    public void OnClickBeAdded(EventTriggerType type, GameObject go)
    {
        SetActive(manifest.BeAddedlist.gameObject, true);
        SetActive(manifest.FindFriendList.gameObject, false);
    }

    /// <summary>
    /// Shows the search sub-view and sends a role-search request; results come back through the
    /// server callbacks bound in Register.
    /// </summary>
    public void OnClickFindFriend(EventTriggerType type, GameObject go)
    {
        SetActive(manifest.BeAddedlist.gameObject, false);
        SetActive(manifest.FindFriendList.gameObject, true);
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_FRIEND,
               (int)E_FRIEND_OP_TYPE.E_FRIEND_OP_SEARCH_ROLES);
    }

    public void OnClickAgreeFriend(EventTriggerType type, GameObject go)
    {
        // go.name must hold the request's row index, as FriendRequestShow writes it; the list is
        // indexed with no bounds check.
        int pos = GameConvert.IntConvert(go.name);
        string name = FriendRequestList[pos].friendName;
        // Sends the agree operation with the requester's name and a trailing 0; when
        // friend_request_rec changes, FriendRequestRecChangeCallBack redraws the list.
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_FRIEND,
          (int)E_FRIEND_OP_TYPE.E_FRIEND_OP_AGREE, name, 0);
    }

    public void OnClickRefuseFriend(EventTriggerType type, GameObject go)
    {
        int pos = GameConvert.IntConvert(go.name);
        string name  = FriendRequestList[pos].friendName;
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_FRIEND,
          (int)E_FRIEND_OP_TYPE.E_FRIEND_OP_REFUSE, name, 0);
    }

    /// <summary>
    /// Sends the raw input text with no trimming; the result arrives in SearchNameCallback.
    /// </summary>
    public void OnClickSearchFriend(EventTriggerType type, GameObject go)
    {
        string name = manifest.InputBar.text;
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_FRIEND,
          (int)E_FRIEND_OP_TYPE.E_FRIEND_OP_SEARCH_BY_NAME,name);
    }

    public void OnClickAddFriend(EventTriggerType type, GameObject go)
    {
        // The target name is read from the sibling "Text" of the clicked button, which
        // SearchCallback or SearchNameCallback filled in.
        Transform parentTran = go.transform.parent;
        string name = parentTran.Find("Text").GetComponent<Text>().text;
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_FRIEND, (int)E_FRIEND_OP_TYPE.E_FRIEND_OP_BE_ADD, name);
    }

    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// Every registration here has a matching removal in UnRegister with the same handler, so the
    /// two lists must be changed together.
    /// </summary>
    protected override void Register()
    {
        mPlayer.RegisterRecordChange("friend_request_rec", FriendRequestRecChangeCallBack);
        mPlayer.RegisterRecordChange("RecvLetterRec", NetObjectRecordChangeCallback);
        GameEventManager.RegisterEvent(GameEventTypes.ChatData, OnChatData);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_AROUND_PLAYER_RESULT, SearchCallback);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SEARCH_RESULT, SearchNameCallback);
    }

    protected override void UnRegister()
    {
        mPlayer.UnregisterRecordChange("friend_request_rec", FriendRequestRecChangeCallBack);
        mPlayer.UnregisterRecordChange("RecvLetterRec", NetObjectRecordChangeCallback);
        GameEventManager.UnregisterEvent(GameEventTypes.ChatData, OnChatData);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_AROUND_PLAYER_RESULT, SearchCallback);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SEARCH_RESULT, SearchNameCallback);
    }

    /// <summary>
    /// Search results come as a flat list of 13 values per player: the name at offset 0, the
    /// portrait at 11 and the rank at 12. For example, Length 26 gives 2 players, and the second
    /// player's name is read at index 13 and its rank at 25.
    /// </summary>
    public void SearchCallback(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // All cells are hidden first, so results from an earlier search do not stay on screen;
        // with zero players the grid stays empty.
        for (int i = 0; i < manifest.gridLayoutGroup.transform.childCount; i++)
        {
            SetActive(manifest.gridLayoutGroup.transform.GetChild(i).gameObject, false);
        }
        // Integer division drops any values left over; Length 27 still gives 2 players.
        int length = varList.Length / 13;
        if (length == 0)
        {
            return;
        }
        for (int i = 0; i < length; i++)
        {
            Transform childTransform = null;
            // Existing grid children are reused in order, and a copy of playerTransform is made
            // only when there are more players than children.
            if (manifest.gridLayoutGroup.transform.childCount > i)
            {
                childTransform = manifest.gridLayoutGroup.transform.GetChild(i);
            }
            if (childTransform == null)
            {
                childTransform = GameObject.Instantiate(manifest.playerTransform.gameObject, manifest.gridLayoutGroup.transform).transform;
            }
            SetActive(childTransform.gameObject, true);

            SetText(childTransform.FindChild("Text").GetComponent<Text>(), varList.ReadString(i * 13));

            SetPhoto(childTransform.FindChild("rank_icon").GetComponent<SImage>(), "rank_" + varList.ReadInt32(i * 13 + 12));

            SetText(childTransform.FindChild("rank_text").GetComponent<Text>(), GameItemUtil.GetLanguage("pubgrank_" + varList.ReadInt32(i * 13 + 12)));

            SetText(childTransform.FindChild("Button/Text").GetComponent<Text>(), GameItemUtil.GetLanguage("lfp_friend_add"));

            int portraitId = varList.ReadInt32(i * 13 + 11);
            FaceCfg headlineconfig = ConfigManager.Get<FaceCfgLoader>().GetConfig(portraitId);
            if (headlineconfig != null)
            {
                SetPhoto(childTransform.FindChild("icon").GetComponent<SImage>(), headlineconfig.Photo);
            }
        }
    }

    /// <summary>
    /// Same cell reuse as SearchCallback, but with 8 values per player, of which only the name at
    /// offset 0 is shown. For example, Length 16 gives 2 names, read at indexes 0 and 8.
    /// </summary>
    public void SearchNameCallback(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        for (int i = 0; i < manifest.gridLayoutGroup.transform.childCount; i++)
        {
            SetActive(manifest.gridLayoutGroup.transform.GetChild(i).gameObject, false);
        }
        int length = varList.Length / 8;
        if (length == 0)
        {
            return;
        }
        for (int i = 0; i < length; i++)
        {
            Transform childTransform = null;
            if (manifest.gridLayoutGroup.transform.childCount > i)
            {
                childTransform = manifest.gridLayoutGroup.transform.GetChild(i);
            }
            if (childTransform == null)
            {
                childTransform = GameObject.Instantiate(manifest.playerTransform.gameObject, manifest.gridLayoutGroup.transform).transform;
            }
            SetActive(childTransform.gameObject, true);

            SetText(childTransform.Find("Text").GetComponent<Text>(), varList.ReadString(i * 8));
        }
    }

    void FriendRequestRecChangeCallBack(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType,
        int row, int column, System.Object oldValue)
    {
        // Reloads only while the request sub-view is visible; otherwise OnClickShowAdd reloads it
        // when that tab is opened.
        if (manifest.BeAddedlist.gameObject.activeSelf)
        {
            GetFriendRequestFromRec();
            RefreshFriendRequestScrollView();
        }
    }


    protected override void Destroy()
    {
    }

    #region 信件功能以及显示设计

    /// <summary>
    /// A snapshot of one RecvLetterRec row; it is rebuilt, not updated, when the record changes.
    /// </summary>
    public class E_Letter//邮件数据类型
    {
        public long letter_id;
        public string letter_sender;
        public string letter_title;
        public string letter_content;
        public int letter_apdix;
        public string letter_appendix;
        public string letter_date;
        public int read_flag;
        /// <summary>
        /// Reads the columns of row index using E_LETR_COL_NAME; the row number is the record row,
        /// not the position in m_letterList.
        /// </summary>
        public E_Letter(NetObject m_player, int index)
        {
            letter_id = GameConvert.LongConvert(m_player.GetRecordValue("RecvLetterRec", index, (int)E_LETR_COL_NAME.E_LETR_ID), 0);
            letter_sender = GameConvert.StringConvert(m_player.GetRecordValue("RecvLetterRec", index,(int)E_LETR_COL_NAME.E_LETR_SENDER));
            letter_title = GameConvert.StringConvert(m_player.GetRecordValue("RecvLetterRec", index, (int)E_LETR_COL_NAME.E_LETR_LETTER_TITLE));
            letter_content = GameConvert.StringConvert(m_player.GetRecordValue("RecvLetterRec", index, (int)E_LETR_COL_NAME.E_LETR_LETTER_CONTENT));
            letter_apdix = GameConvert.IntConvert(m_player.GetRecordValue("RecvLetterRec", index, (int)E_LETR_COL_NAME.E_LETR_GET_APDIX));
            letter_appendix = GameConvert.StringConvert(m_player.GetRecordValue("RecvLetterRec", index, (int)E_LETR_COL_NAME.E_LETR_LETTER_APPENDIX));
            // The date column is read as an OLE Automation date and formatted to a string; a value
            // of 0 gives "1899-12-30 00:00:00".
            double date = GameConvert.DoubleConvert(m_player.GetRecordValue("RecvLetterRec", index, (int)E_LETR_COL_NAME.E_LETR_LETTER_DATE),0);
            letter_date = DateTime.FromOADate(date).ToString("yyyy-MM-dd HH:mm:ss");
            read_flag = GameConvert.IntConvert(m_player.GetRecordValue("RecvLetterRec", index, (int)E_LETR_COL_NAME.E_LETR_READ_FLAG));
        }
    }

    /// <summary>
    /// Holds the letters newest first: list index 0 is the last record row. ShowMailContent and the
    /// record-change callback keep m_selectMail as an index into it.
    /// </summary>
    List<E_Letter> m_letterList = new List<E_Letter>();//存储所有邮件的数组
    int m_selectMail = 0;//当前选择邮件位置
    /// <summary>
    /// These four text fields are looked up in OnClickShowMail and then filled by ShowMailContent.
    /// </summary>
    Text m_mailTitle;//标题文本
    Text m_mailContent;//正文文本
    Text m_mailSenderName;//发送者
    Text m_mailTime;//邮件时间
    //获取所有信件
    void GetAllMail()
    {
        // With no rows, the count shows 0 and the method returns before Resume is called.
        m_letterList.Clear();
        int nRow = mPlayer.GetRecordRowNum("RecvLetterRec");
        if (nRow <= 0)
        {
            SetText(manifest.m_mailMount, 0);
            return;
        }
        // Walks the rows from last to first; for example, with 3 rows the list holds rows 2, 1, 0.
        for (int i = nRow - 1; i >= 0; i--)
        {
            E_Letter letter = new E_Letter(mPlayer, i);
            m_letterList.Add(letter);
        }
        manifest.m_mailScrollView.Resume(nRow);
        SetText(manifest.m_mailMount, nRow);
    }
    //邮件初始化单元
    void OnMailShow(LoopViewPoolCell item, int index)
    {
        // Redraws the title, date, attachment icon and read label, and rebinds the click each time
        // a cell is shown.
        MailListCell cell = item as MailListCell;
        cell.Reset();
        SetText(cell.cellmanifest.mailName, m_letterList[index].letter_title);
        SetText(cell.cellmanifest.mailTime, m_letterList[index].letter_date);
        // When the split gives exactly one piece, the attachment icon is hidden; two or more
        // pieces show it.
        string[] appendix = m_letterList[index].letter_appendix.Split('n');
        if (appendix.Length == 1)
        {
            SetActive(cell.cellmanifest.icon.gameObject, false);
        }
        else
        {
            SetActive(cell.cellmanifest.icon.gameObject, true);
        }
        // read_flag 0 picks the lfp_mail_noread text.
        bool isUnread = m_letterList[index].read_flag == 0 ? true : false;
        if (isUnread)
        {
            SetText(cell.cellmanifest.isread, GetLanguageText("lfp_mail_noread"));
        }
        else
        {
            SetText(cell.cellmanifest.isread, GetLanguageText("lfp_mail_read"));
        }
        TriggerListener listener = cell.GetComponent<TriggerListener>();
        if (listener != null)
        {
            // The closure captures index, so each click opens the letter at that list position
            // when the click happens.
            SetButton(listener, EventTriggerType.PointerClick, delegate (EventTriggerType type, GameObject go)
             {
                 ShowMailContent(m_letterList[index]);
             }, null);
        }
    }
    //点击信箱系统
    public void OnClickShowMail(EventTriggerType type, GameObject go)
    {
        // Reloads the letters, then looks up the content text fields by hierarchy path; these must
        // be found before ShowMailContent runs.
        GetAllMail();
        m_mailTitle = GetTargetComponent<Text>("List/InfoBar/MailContent/Mail_bg/MailTitle");
        m_mailContent = GetTargetComponent<Text>("List/InfoBar/MailContent/Mail_bg/content");
        m_mailSenderName = GetTargetComponent<Text>("List/InfoBar/MailContent/Mail_bg/name");
        m_mailTime = GetTargetComponent<Text>("List/InfoBar/MailContent/Mail_bg/time");

        SetActive(manifest.FriendList.gameObject, false);
        SetActive(manifest.Addedlist.gameObject, false);
        SetActive(manifest.InfoBar.gameObject, true);
        SetActive(manifest.BeAddedlist.gameObject, false);
        SetActive(manifest.FindFriendList.gameObject, false);
        SetActive(manifest.playerChat.gameObject, false);
        SetText(manifest.peopleName, null);
        SetActive(manifest.chatControl.gameObject, false);
        SetActive(manifest.m_mailScrollView.transform.parent.gameObject,true);
        SetActive(manifest.mailContent.gameObject, false);

    }
    /// <summary>
    /// Fills the content pane and records the letter's list position in m_selectMail by matching
    /// letter_id.
    /// </summary>
    void ShowMailContent(E_Letter letter)
    {
        SetActive(manifest.mailContent.gameObject, true);
        m_selectMail = m_letterList.FindIndex(p => p.letter_id == letter.letter_id);
        //在界面上显示邮件正文信息
        SetText(m_mailSenderName, letter.letter_sender);
        SetText(m_mailTitle,letter.letter_title);
        GetMainContent(letter.letter_content);
        SetText(m_mailTime, letter.letter_date);
        //如果邮件为未读状态，发送一条设置已读的信息；如果邮件已读，不发送任何消息
        if (letter.read_flag != 1)
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_READ_LETTER, letter.letter_id);
        }
        //如果邮件内部又附件，并且没有领取状态，就进行领取操作
        string[] appendix = letter.letter_appendix.Split('n');
        int letter_apdix = letter.letter_apdix;
        // An attachment claim is sent when the split gives two or more pieces and letter_apdix is
        // 0 or below. The same letter can send it again on each open until the record updates.
        if (appendix.Length != 1 && letter_apdix <= 0)
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GET_LETTER_APPENDIX, 0, letter.letter_id);
        }
    }

    void GetMainContent(string content)
    {
        SetText(m_mailContent,content);
    }

    public void DelectMail(EventTriggerType type, GameObject go)
    {
        // Deletes the letter at m_selectMail; the list and view are updated later, when RemoveRow
        // arrives in NetObjectRecordChangeCallback.
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_DEL_LETTER, 1, m_letterList[m_selectMail].letter_id);
    }
    /// <summary>
    /// Keeps m_letterList and the mail scroll view in step with RecvLetterRec changes, using
    /// letter_id to match record rows to list entries.
    /// </summary>
    void NetObjectRecordChangeCallback(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row,
        int column, object oldValue)
    {
        switch (changeType)
        {
            case NetObjectRecordChangeTypes.AddRow:
                {
                    // A new letter goes to the front, matching the newest-first order;
                    // m_selectMail is moved up by one so it still points at the same letter.
                    E_Letter letter = new E_Letter(mPlayer, row);
                    m_letterList.Insert(0, letter);
                    manifest.m_mailScrollView.Add(0);
                    m_selectMail++;
                    // Redraws the cell at the shifted selection if it is visible; the count label
                    // is updated only when that cell exists.
                    RectTransform rect = manifest.m_mailScrollView.GetRect(m_selectMail);
                    if (rect == null)
                        return;
                    OnMailShow(rect.GetComponent<LoopViewPoolCell>(), m_selectMail);
                    SetText(manifest.m_mailMount, m_letterList.Count);

                }
                break;
            case NetObjectRecordChangeTypes.SetValue:
                {
                    // The list is searched by letter_id because record rows and list positions run
                    // in opposite orders; ids that are not found are ignored.
                    long mailId = GameConvert.LongConvert(netObj.GetRecordValue(recordName, row, (int)E_LETR_COL_NAME.E_LETR_ID));
                    int index = m_letterList.FindIndex(s => s.letter_id == mailId);
                    if (index < 0)
                    {
                        return;
                    }
                    E_Letter letter = new E_Letter(mPlayer, row);
                    m_letterList[index] = letter;
                    RectTransform rect = manifest.m_mailScrollView.GetRect(index);
                    if (rect == null)
                    {
                        // A letter with no cell is drawn when it scrolls into view; only the
                        // letter already open is shown again.
                        if (index == m_selectMail && manifest.mailContent.gameObject.activeSelf)
                        {
                            ShowMailContent(letter);
                        }
                        return;
                    }
                    // A visible cell is redrawn at once, so read and attachment flags show up
                    // without scrolling.
                    OnMailShow(rect.GetComponent<LoopViewPoolCell>(), index);
                }
                break;
            case NetObjectRecordChangeTypes.RemoveRow:
                {
                    
                    // The row count is checked before oldValue is used. An empty record only
                    // resets the list, the count, the view and the content pane.
                    int rowCount=mPlayer.GetRecordRowNum("RecvLetterRec");
                    if (rowCount == 0)
                    {
                        m_letterList.Clear();
                        SetText(manifest.m_mailMount, 0);
                        manifest.m_mailScrollView.Resume(0);
                        SetActive(manifest.mailContent.gameObject, false);
                        return;
                    }
                    // The removed row's values come in oldValue as a list of column values, which
                    // is how its letter_id is found.
                    List<System.Object> list = oldValue as List<System.Object>;
                    long mailId = GameConvert.LongConvert(list[(int)E_LETR_COL_NAME.E_LETR_ID]);
                    int index = m_letterList.FindIndex(s => s.letter_id == mailId);
                    manifest.m_mailScrollView.Remove(index);
                    // Removing the last entry moves the selection to the new last one. Otherwise
                    // the selection keeps the same index, which now holds the next letter: from 4
                    // letters, removing index 3 selects 2, and removing index 1 selects 1.
                    if (index == m_letterList.Count - 1)
                    {
                        m_letterList.RemoveAt(index);
                        m_selectMail = m_letterList.Count - 1;
                    }
                    else
                    {
                        m_letterList.RemoveAt(index);
                        m_selectMail = index;
                    }
                    SetText(manifest.m_mailMount, m_letterList.Count);
                    // Opens the newly selected letter, which can send a read or attachment message
                    // for it.
                    ShowMailContent(m_letterList[m_selectMail]);
                   
                }
                
                break;
            case NetObjectRecordChangeTypes.Clear:
                // A cleared record empties the view and the list and resets the selection to 0;
                // the count label is left unchanged.
                manifest.m_mailScrollView.Resume(0);
                m_letterList.Clear();
                m_selectMail = 0;
                break;
        }
    }

    #endregion
}
