/*
 * A pooled cell for one chat message, with text, portrait, sender name and an optional voice clip.
 * SetVoiceMsg shows the voice layout, writes the duration and text, and keeps the clip URL for
 * PlayAudio. If the prefab has no voice layout, it falls back to SetMsg and shows the text only.
 * Reset clears just the text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;

public class ChatContentChildCellManifest
{
    [UIManifestComment("文本显示")]
    public UGUIRichText text;

    [UIManifestComment("角色头像")]
    public SImage roleImg;

    [UIManifestComment("内容")]
    public RectTransform contentRect;

    [UIManifestComment("角色名")]
    public UnityEngine.UI.Text roleName;

    [UIManifestComment("语音")]
    public Transform voiceLayout;

    [UIManifestComment("语音时间")]
    public UnityEngine.UI.Text voiceDuration;

    [UIManifestComment("文本背景图")]
    public UnityEngine.UI.Image msgBg;
}

[Hotfix]
public class ChatContentChildCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(ChatContentChildCellManifest))]
    public string panelData;
    private ChatContentChildCellManifest m_manifest;
    /// <summary>
    /// Null until SetVoiceMsg sets it; PlayAudio passes it on unchanged.
    /// </summary>
    private string voiceURL;

    public override void Init()
    {
        m_manifest = ReadManifest<ChatContentChildCellManifest>(panelData);
    }

    public ChatContentChildCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }

    public override void Reset()
    {
        base.Reset();
        // Only the text is cleared; the voice layout and voiceURL keep whatever the last
        // SetVoiceMsg set.
        m_manifest.text.text = string.Empty;
    }

    public void PlayAudio(EventTriggerType type, GameObject go)
    {
        Debug.Log("play audio, url = "+ voiceURL);
        VoiceManager.AudioToolsPlayOnlineAudio(voiceURL);
    }

    public void SetMsg(string msg)
    {
        // Guards against prefabs built without a text component.
        if (m_manifest.text != null)
        {
            m_manifest.text.text = msg;
        }
    }

    public void SetVoiceMsg(string msg, string duration, string url)
    {
        if (m_manifest.voiceLayout != null)
        {
            Debug.LogFormat("set voice msg, msg = {0} , duration = {1} ,url = {2}", msg, duration,url);
            m_manifest.voiceLayout.gameObject.SetActive(true);
            long time = GameConvert.LongConvert(duration, 0);
            // The value is split at 1000. For example, 12345 gives 12345/1000 = 12 and 12345%1000
            // = 345, shown as "12'345s".
            m_manifest.voiceDuration.text = (time / 1000) + "'" + (time % 1000) + "s";
            m_manifest.text.text = msg;
            voiceURL = url;
        }
        else
        {
            SetMsg(msg);
        }
    }
}
