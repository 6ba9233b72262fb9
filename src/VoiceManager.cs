using UnityEngine;

/// <summary>
/// The voice chat service (YunVa). The chosen role is bound to the voice service at login and
/// unbound on logout; there is no voice service here, so only the binding and the clip asked
/// to play are kept.
/// </summary>
public class VoiceManager : MonoBehaviourSingleton<VoiceManager>
{
    private static YvLoginInfo m_loginInfo;
    private static string m_serverTag;

    public static void LoginBindingWithTT(YvLoginInfo info, string serverTag)
    {
        m_loginInfo = info;
        m_serverTag = serverTag;
        Debug.Log(string.Format("Voice login {0} ({1}) on {2}", info.name, info.id, serverTag));
    }

    /// <summary>The url of the voice message last asked to play (null before any).</summary>
    public static string playingURL { get; private set; }

    /// <summary>
    /// Plays a voice chat message from its url. There is no voice service here, so the clip is only
    /// noted and logged.
    /// </summary>
    public static void AudioToolsPlayOnlineAudio(string url)
    {
        playingURL = url;
        Debug.Log("Voice play " + url);
    }

    public static void Logout()
    {
        m_loginInfo = null;
        m_serverTag = null;
    }
}
