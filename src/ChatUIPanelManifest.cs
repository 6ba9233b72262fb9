/*
 * Declares the chat panel's UI parts: the input field, buttons, channel tab list, message list,
 * tween, emoticon view and voice hint. It holds fields only and has no behaviour. The cells in
 * this document fill their own manifests with ReadManifest from a serialized string.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ChatUIPanelManifest
{
    // 聊天输入
    [UIManifestComment("聊天输入")]
    public InputField chatInput;

    // 发送
    [UIManifestComment("聊天发送按钮")]
    public TriggerListener sendBtn;

    // 关闭
    [UIManifestComment("关闭按钮")]
    public TriggerListener closeBtn;

    // 语音
    [UIManifestComment("语音按钮")]
    public TriggerListener trumpetBtn;

    // 表情
    [UIManifestComment("表情按钮")]
    public TriggerListener emoticonBtn;

    // 聊天滚动控制
    [UIManifestComment("聊天滚动控制")]
    public TriggerListener chatscrollctr;

    // 切换频道选择
    [UIManifestComment("频道切换列表")]
    public LoopVerticalScrollView tabscrollview;

    // 聊天内容
    [UIManifestComment("聊天显示列表")]
    public ChatControl chatControl;

    // tween
    [UIManifestComment("聊天缓动")]
    public SimpleTween chatTween;

    // 表情界面
    [UIManifestComment("表情界面")]
    public Transform face;

    // 表情列表
    [UIManifestComment("表情列表")]
    public LoopVerticalScrollView facescrollview;

    /// <summary>
    /// The prompt object for voice input; it is the one field here without a leading comment.
    /// </summary>
    [UIManifestComment("语音输入提示")]
    public Transform voiceObj;

}
