using System.Collections.Generic;

/// <summary>
/// Keeps the chat messages received in this session; they are dropped when the login state
/// starts again.
/// </summary>
public class ChatModuleManager : MonoBehaviourSingleton<ChatModuleManager>
{
    private static List<object> m_chatDatas = new List<object>();

    public static void ClearAllChatDatas()
    {
        m_chatDatas.Clear();
    }
}
