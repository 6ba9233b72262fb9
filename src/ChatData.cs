/// <summary>
/// One chat message as kept by ChatModuleManager: who said it (speaker kind, name, portrait), the
/// text or voice clip, and when (server time, ms).
/// </summary>
public class ChatData
{
    public CHAT_CHANNEL channel;
    public CHAT_SPEAKER speaker;
    public string speakerName;
    public int potrait;
    public string text;
    public bool isVoice;
    /// <summary>Clip length in ms, as sent.</summary>
    public string voiceDuration;
    public string voiceURL;
    public long time;
}
