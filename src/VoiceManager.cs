using UnityEngine;

/// <summary>
/// The voice chat service (YunVa). The chosen role is bound to the voice service at login and
/// unbound on logout; there is no voice service here, so the binding and the clip asked to play
/// are only logged.
/// </summary>
public class VoiceManager : MonoBehaviourSingleton<VoiceManager>
{
    public static void LoginBindingWithTT(YvLoginInfo info, string serverTag)
    {
        Debug.Log(string.Format("Voice login {0} ({1}) on {2}", info.name, info.id, serverTag));
    }

    /// <summary>
    /// Plays a voice chat message from its url. There is no voice service here, so the clip is only
    /// logged.
    /// </summary>
    public static void AudioToolsPlayOnlineAudio(string url)
    {
        Debug.Log("Voice play " + url);
    }

    public static void Logout()
    {
    }
}
