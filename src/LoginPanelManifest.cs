/*
 * Holds the login panel's controls: account and password inputs, login and enter-game buttons, a
 * two-level server picker (groups, then the servers of one group) with its close button, and a
 * language list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LoginPanelManifest
{
    [UIManifestComment("服务器分组列表")]
    public LoopVerticalScrollView m_serverView;
    [UIManifestComment("分组内服务器列表")]
    public LoopVerticalScrollView m_detailedView;
    [UIManifestComment("语言列表")]
    public LoopVerticalScrollView languageScroll;
    [UIManifestComment("语言列表窗口")]
    public Transform languageTra;
    [UIManifestComment("登录按钮")]
    public TriggerListener m_loginbtn;
    [UIManifestComment("进入游戏按钮")]
    public TriggerListener m_enterGame;
    [UIManifestComment("选择服务器按钮")]
    public TriggerListener m_chooseServer;
    [UIManifestComment("关闭服务器列表按钮")]
    public TriggerListener m_Esc;
    /// <summary>
    /// Per its label, child 0 shows the language text and child 1 its flag.
    /// </summary>
    [UIManifestComment("切换语言按钮(子0文字,子1国旗)")]
    public TriggerListener changeLanguageBtn;
    [UIManifestComment("账号输入框")]
    public InputField m_account;
    [UIManifestComment("密码输入框")]
    public InputField m_password;
    [UIManifestComment("当前服务器名")]
    public Text m_servername;
}
