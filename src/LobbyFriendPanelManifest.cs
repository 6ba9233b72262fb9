/*
 * Fields are filled by ReadManifest from the friend panel's serialized panelData, as LobbyUIPanel
 * does with its own manifest. Its cells are not bound here: the panel fills them through the
 * scroll views' item handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Control references of LobbyFriendPanel: the friend, request, find and mail tabs, the private
/// chat and the mail content pane.
/// </summary>
public class LobbyFriendPanelManifest
{
    /// <summary>
    /// The UIManifestComment text is the control's label. The six Transforms below it that have no
    /// label are still manifest fields like the rest.
    /// </summary>
    [UIManifestComment("发送按钮")]
    public TriggerListener sendingButton;
    [UIManifestComment("好友页签")]
    public TriggerListener friend;
    [UIManifestComment("申请页签")]
    public TriggerListener beAdd;
    [UIManifestComment("查找页签")]
    public TriggerListener find;
    [UIManifestComment("页签组")]
    public TriggerListenerGroup triggerListenerGroup;
    [UIManifestComment("好友列表")]
    public LoopVerticalScrollView FriendScrollView;
    [UIManifestComment("申请列表")]
    public LoopVerticalScrollView FriendRequestScrollView;
    [UIManifestComment("邮件列表")]
    public LoopVerticalScrollView m_mailScrollView;
    [UIManifestComment("私聊")]
    public ChatControl chatControl;
    [UIManifestComment("背景")]
    public Transform bg;
    public Transform List;
    public Transform FriendList;
    public Transform Addedlist;
    public Transform InfoBar;
    public Transform BeAddedlist;
    public Transform FindFriendList;
    [UIManifestComment("邮件内容")]
    public Transform mailContent;
    [UIManifestComment("聊天")]
    public Transform playerChat;
    [UIManifestComment("查找结果模板")]
    public Transform playerTransform;
    [UIManifestComment("好友数")]
    public Text FriendNum;
    [UIManifestComment("聊天对象")]
    public Text peopleName;
    [UIManifestComment("邮件数")]
    public Text m_mailMount;
    [UIManifestComment("聊天输入")]
    public InputField chatInput;
    [UIManifestComment("查找输入")]
    public InputField InputBar;
    [UIManifestComment("查找结果")]
    public GridLayoutGroup gridLayoutGroup;
}
