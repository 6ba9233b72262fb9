using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the chat messages received in this session, per channel (the newest MAX_CHAT_COUNT of
/// each); they are dropped when the login state starts again. A message from the server
/// (SERVER_CUSTOMMSG_CHAT: channel, speaker name, text, portrait[, voice duration in ms, voice url])
/// is stored and announced with GameEventTypes.ChatData (args[0] = its channel).
/// </summary>
public class ChatModuleManager : MonoBehaviourSingleton<ChatModuleManager>
{
    /// <summary>Same as ChatControl.maxCount, so a list shows every kept message.</summary>
    public const int MAX_CHAT_COUNT = 20;

    private static Dictionary<CHAT_CHANNEL, List<ChatData>> m_chatDatas = new Dictionary<CHAT_CHANNEL, List<ChatData>>();

    protected override void OnCreateInstance()
    {
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHAT, OnServerChat);
    }

    public static void ClearAllChatDatas()
    {
        m_chatDatas.Clear();
    }

    /// <summary>The kept messages of the channel, oldest first (the manager's own list: read only).</summary>
    public static List<ChatData> GetChatData(CHAT_CHANNEL channel)
    {
        List<ChatData> list;
        if (!m_chatDatas.TryGetValue(channel, out list))
        {
            list = new List<ChatData>();
            m_chatDatas[channel] = list;
        }
        return list;
    }

    /// <summary>A new list of the private messages the named role said.</summary>
    public static List<ChatData> GetSecretChatData(string name)
    {
        return GetChatData(CHAT_CHANNEL.Secret).FindAll(data => data.speakerName == name);
    }

    /// <summary>
    /// Sends a chat message (channel, text[, receiver]) and gives the list back to its pool. An empty
    /// text is not sent: the player gets a tip instead. Returns whether it was sent.
    /// </summary>
    public static bool SendToServerChat(QuickVarList varList)
    {
        bool send = varList.Length >= 2 && varList.ReadString(1).Trim().Length > 0;
        if (send)
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CHAT, varList);
        }
        else
        {
            GameItemUtil.ShowSystemMessageByLanguage("chat_empty");
        }
        varList.Dispose();
        return send;
    }

    static void OnServerChat(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        if (varList.Length < 3)
        {
            Debug.LogError("chat message too short: " + varList.Length);
            return;
        }
        ChatData data = new ChatData();
        data.channel = (CHAT_CHANNEL)varList.ReadInt32(0);
        data.speakerName = varList.ReadString(1);
        data.text = varList.ReadString(2);
        data.potrait = varList.Length > 3 ? varList.ReadInt32(3) : 0;
        if (varList.Length > 5)
        {
            data.isVoice = true;
            data.voiceDuration = varList.ReadString(4);
            data.voiceURL = varList.ReadString(5);
        }
        data.time = ServerTimeManager.GetServerTime();
        NetObject player = NetObjectManager.MainPlayer;
        if (data.channel == CHAT_CHANNEL.System)
        {
            data.speaker = CHAT_SPEAKER.SYSTEM;
        }
        else if (player != null && player.GetProperty<string>("Name") == data.speakerName)
        {
            data.speaker = CHAT_SPEAKER.ROLE;
        }
        else
        {
            data.speaker = CHAT_SPEAKER.OTHER;
        }

        List<ChatData> list = GetChatData(data.channel);
        list.Add(data);
        if (list.Count > MAX_CHAT_COUNT)
        {
            list.RemoveAt(0);
        }
        // At once (this runs on the main thread): a chat list binds its rows from this list by its
        // own count, which must not fall behind the list's.
        GameEventManager.RaiseEventSync(GameEventTypes.ChatData, data.channel);
    }
}
