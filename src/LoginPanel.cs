/*
 * Drives the login screen. Init reads the layout manifest, looks up child objects, and wires the
 * three loop views and the buttons. OnStart then restores the saved language, account, password
 * and server from PlayerPrefs, and either shows the account form or hands login to
 * PlatformManager. Servers are paged in groups of ten, and group index 0 holds the last, possibly
 * partial, group of keys. The player picks a group tab (ServerListChoose) and then an entry
 * (OnclickEvent), and Connect caches that key and opens the network connection. Choosing a
 * language saves its ID and relabels the open panels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
/*
 * 功能:登录面板
 */
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class LoginPanel : UIBase
{
    /// <summary>
    /// LonginPanel布局文件
    /// </summary>
    [UIComponentManifestAttribute(typeof(LoginPanelManifest))]
    public string panelData;
    /// <summary>
    /// LonginPanel布局类实例
    /// </summary>
    private LoginPanelManifest manifest;
    /// <summary>
    /// Found by name in Init. m_login holds the account form, m_Enter is shown once login succeeds,
    /// and m_serverList is the server picker that ShowServer opens and CloseServer or an entry
    /// click closes.
    /// </summary>
    private GameObject m_login;
    private GameObject m_Enter;
    private GameObject m_serverList;
    /// <summary>
    /// Keys in the order GetKeys returns them. All paging arithmetic indexes into this list, so its
    /// last positions make up group 0.
    /// </summary>
    private List<string> m_allServerList;
    private ServerListCfgLoader m_serverListLoader;
    /// <summary>
    /// Maps each pooled entry cell's object to the server key it shows now. OnLableShowHandler
    /// overwrites the entry as cells are reused, and OnclickEvent reads it back.
    /// </summary>
    private Dictionary<GameObject, string> m_ServerIdDic = new Dictionary<GameObject, string>();
    /// <summary>
    /// PlayerPrefs keys whose values OnStart restores and DoLogin or Connect write.
    /// </summary>
    private const string userKey = "user";
    private const string passwordKey = "password";
    private const string serverKey = "server";
    /// <summary>
    /// 默认账号
    /// </summary>
    private string username;
    /// <summary>
    /// 默认密码
    /// </summary>
    private string password;
    /// <summary>
    /// 选择服务器
    /// </summary>
    private string m_selectServer;
    /// <summary>
    /// 总服务器个数
    /// </summary>
    private int m_serverCount;
    /// <summary>
    /// 选中列
    /// </summary>
    private int m_selectList;
    /// <summary>
    /// 语言配置
    /// </summary>
    private Dictionary<int, LanguageCfg> m_languageCfg;
    /// <summary>
    /// 登录界面文本
    /// </summary>
    [SerializeField]
    private LoginText loginText;
    /// <summary>
    /// 每个列表内个数
    /// </summary>
    private int m_serverLableCount
    {
        get
        {
            if (m_selectList == 0)
            {
                // Group 0 holds what is left after the full groups. With 23 servers there are 3
                // groups, so group 0 shows 23 - (3 - 0 - 1) * 10 = 3 entries, and every other
                // group shows 10.
                return m_serverCount - (m_serverListCount - m_selectList - 1) * 10;
            }
            return 10;
        }
    }
    /// <summary>
    /// 服务器列数
    /// </summary>
    private int m_serverListCount
    {
        get
        {
            if (m_serverCount <= 10)
            {
                return 1;
            }
            // Ceiling of the count over ten, never below 1: 20 servers give 2 groups, and 21 give
            // 3.
            return (m_serverCount % 10 == 0) ? (m_serverCount / 10) : (m_serverCount / 10 + 1);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
        // Must run first, because every later step reads its controls from the manifest.
        manifest = ReadManifest<LoginPanelManifest>(panelData);

        m_serverListLoader = ConfigManager.Get<ServerListCfgLoader>();

        m_login = GetTargetGameObject("Account");
        m_Enter = GetTargetGameObject("Patientia");
        m_serverList = GetTargetGameObject("server");

        // The views start empty; OnStart and OnChangeLanguage fill them through Resume once the
        // data is loaded.
        manifest.m_serverView.totalCount = 0;
        manifest.m_serverView.ItemShowHandler = OnServerShowHandler;
        manifest.m_detailedView.totalCount = 0;
        manifest.m_detailedView.ItemShowHandler = OnLableShowHandler;
        manifest.languageScroll.totalCount = 0;
        manifest.languageScroll.ItemShowHandler = OnLanguageShow;

        LanguageCfgLoader loader = ConfigManager.Get<LanguageCfgLoader>();
        // Read later with the keys index + 1 and the saved language ID, so entries are looked up
        // from key 1 upward.
        m_languageCfg = loader.GetConfigCount();
        //登录
        SetButton(manifest.m_loginbtn, EventTriggerType.PointerClick, DoLogin);
        //进入游戏世界
        SetButton(manifest.m_enterGame, EventTriggerType.PointerClick, Connect);
        //选择服务器
        SetButton(manifest.m_chooseServer, EventTriggerType.PointerClick, ShowServer);
        //服务器选择窗口关闭按钮（X）
        SetButton(manifest.m_Esc, EventTriggerType.PointerClick,CloseServer);
        SetButton(manifest.changeLanguageBtn, EventTriggerType.PointerClick, OnChangeLanguage);
    }
    protected override void OnStart()
    {
        // Runs before the saved language is applied.
        GetLanguageText();
        // GetInt returns 0 when nothing was saved, so 0 counts as no choice and language entry 1
        // is shown.
        int savedLanguage = PlayerPrefs.GetInt("Language");
        if (savedLanguage == 0)
        {
            InitLanguage(1);
        }
        else
        {
          InitLanguage(savedLanguage);
        }
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(userKey)))
        {
            // The chained assignment fills both the input field and User.account.
            manifest.m_account.text = User.account = PlayerPrefs.GetString(userKey);
        }
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(passwordKey)))
        {
            manifest.m_password.text = User.password = PlayerPrefs.GetString(passwordKey);
        }
        // The count must be set before the two Resume calls, because both paging properties derive
        // from it. m_selectList is still 0 here, so the last group is shown.
        m_allServerList = m_serverListLoader.GetKeys();
        m_serverCount = m_allServerList.Count;
        manifest.m_serverView.Resume(m_serverListCount);
        manifest.m_detailedView.Resume(m_serverLableCount);
        //读取缓存的服务器键值，没有时为default，返回服务器列表的最后一位
        // A cached key that the server list no longer holds counts as none.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString(serverKey))
            || m_serverListLoader.GetConfig(PlayerPrefs.GetString(serverKey)) == null)
        {
            // Falls back to the last key in the list. A null config returns at once, which also
            // skips the platform login block below.
            ServerListCfg cfg = m_serverListLoader.GetConfig(m_allServerList[m_allServerList.Count - 1]);
            if (cfg == null)
            {
                return;
            }
            User.server = cfg;
            manifest.m_servername.text = cfg.sname;
            m_selectServer = m_allServerList[m_allServerList.Count - 1];
        }
        else
        {
            ServerListCfg cfg = m_serverListLoader.GetConfig(PlayerPrefs.GetString(serverKey));
            if (cfg == null)
            {
                return;
            }
            User.server = cfg;
            manifest.m_servername.text = cfg.sname;
            m_selectServer = PlayerPrefs.GetString(serverKey);
        }


        // With a default account the form is shown for manual input. Otherwise the form is hidden
        // and PlatformManager logs in, except on the "ysdk" platform, where only a log line is
        // written.
        if (PlatformManager.defaultAccount)
        {
            SetObjectActive(m_login.gameObject, true);
        }
        else
        {
            SetObjectActive(m_login, false);
            if (PlatformManager.platformId == "ysdk")
            {
                Debug.Log("ysdk");
            }
            else
            {
                PlatformManager.Login();
            }
        }
    }

    /// <summary>
    /// Fills each static label from its language key through GameItemUtil.GetLanguage.
    /// </summary>
    protected override void GetLanguageText()
    {
        SetText(loginText.bulletText, GameItemUtil.GetLanguage("login_ui_sys_message"));
        SetText(loginText.accountText, GameItemUtil.GetLanguage("login_ui_change_acc"));
        SetText(loginText.accountLableText, GameItemUtil.GetLanguage("login_ui_acc"));
        SetText(loginText.passWordText, GameItemUtil.GetLanguage("login_ui_pw"));
        SetText(loginText.accountPlaceText, GameItemUtil.GetLanguage("login_ui_acc_1"));
        SetText(loginText.passPlaceText, GameItemUtil.GetLanguage("login_ui_pw_1"));
        SetText(loginText.passWordPlaceText, GameItemUtil.GetLanguage("login_ui_change_server"));
        SetText(loginText.servermessageText, GameItemUtil.GetLanguage("login_ui_server_message"));
        SetText(loginText.serverText, GameItemUtil.GetLanguage("login_ui_server_elect"));
        SetText(loginText.mainText, GameItemUtil.GetLanguage("login_ui_JKYXZG"));
    }
    /// <summary>
    /// 进入游戏世界，链接服务器
    /// </summary>
    /// <param name="go">按钮游戏对象</param>
    private void Connect(UnityEngine.EventSystems.EventTriggerType type, GameObject go)
    {
        // Null when OnStart returned before a server was chosen; in that case nothing is cached or
        // connected.
        if (m_selectServer == null)
        {
            return;
        }
        //缓存当前使用的服务器键值
        PlayerPrefs.SetString(serverKey, m_selectServer);
        // The key is cached before it is checked, so an unknown key is still stored. OnStart later
        // treats such a key as none and falls back to the last server.
        ServerListCfg cfg = m_serverListLoader.GetConfig(m_selectServer);
        if (cfg == null)
        {
            return;
        }
        User.server = cfg;
        // The port is held as text in the config and converted with GameConvert.IntConvert.
        NetworkManager.Connect(cfg.s_ip, GameConvert.IntConvert(cfg.s_port));
    }
    /// <summary>
    /// 初始化时注册自身事件
    /// </summary>
    protected override void Register()
    {
        // Paired with UnRegister, which must pass the same handler to remove it.
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
    }
    /// <summary>
    /// 进入场景
    /// </summary>
    private void OnEnterScene(GameEventTypes eventType, params object[] args)
    {
        // Both objects are looked up by name anywhere in the scene. If either one is missing,
        // nothing is toggled.
        GameObject xz = GameObject.Find("xz");
        GameObject denglu = GameObject.Find("denglu");
        if (xz == null || denglu == null)
        {
            return;
        }
        SetObjectActive(xz, false);
        SetObjectActive(denglu, true);
    }
    /// <summary>
    /// 注销是取消注册的自身事件
    /// </summary>
    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, OnEnterScene);
    }
    /// <summary>
    /// 切换选择服务器
    /// </summary>
    public void ShowSelectServer()
    {
        // Makes the same form-to-enter switch as a successful DoLogin, then starts the platform's
        // own server selection.
        SetObjectActive(m_login, false);
        SetObjectActive(m_Enter, true);
        PlatformManager.SelectServer();
    }

    /// <summary>
    /// 点击登入按钮
    /// </summary>
    /// <param name="go"></param>
    private void DoLogin(EventTriggerType tupe, GameObject go)
    {
        // User and the fields are written before the empty check. Empty input therefore still
        // overwrites User.account and User.password, but it is not saved and the screen does not
        // advance.
        User.account = username = manifest.m_account.text; //由输入框传值给登录界面获得玩家账号,字典头accout,登陆时需要该数据
        User.password = password = manifest.m_password.text; 
        if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
        {
            return;
        }
        PlayerPrefs.SetString(userKey, username);
        PlayerPrefs.SetString(passwordKey, password);
        SetObjectActive(m_login, false);
        SetObjectActive(m_Enter, true);
    }
    /// <summary>
    /// 点击语言按钮
    /// </summary>
    /// <param name="type"></param>
    /// <param name="go"></param>
    private void OnChangeLanguage(EventTriggerType type, GameObject go)
    {
        SetActive(manifest.languageTra.gameObject, true);
        // Rebuilds the language list each time the picker opens, with one row per config entry.
        manifest.languageScroll .Resume(m_languageCfg.Count);

    }

    /// <summary>
    /// 打开服务器列表界面
    /// </summary>
    /// <param name="type"></param>
    /// <param name="go"></param>
    private void ShowServer(UnityEngine.EventSystems.EventTriggerType type, GameObject go)
    {
        SetObjectActive(m_serverList, true);
    }
    private void CloseServer(UnityEngine.EventSystems.EventTriggerType type, GameObject go)
    {
        SetObjectActive(m_serverList, false);
    }
    /// <summary>
    /// 服务器列表
    /// </summary>
    /// <param name="poolcell"></param>
    /// <param name="index"></param>
    private void OnServerShowHandler(LoopViewPoolCell poolcell, int index)
    {
        ServerTabCell cell = poolcell as ServerTabCell;
        // Clears the reused cell before its label is written.
        cell.Reset();
        // Labels count down from the top. With 3 groups, index 0 reads "21-30" and index 2 reads
        // "1-10", matching the keys OnLableShowHandler reads for that group.
        SetTextFormat(cell.cellmanifest.label1, "{0}-{1}", (m_serverListCount - index - 1) * 10 + 1, (m_serverListCount - index) * 10);
        // As rows are shown again after a Resume, only the selected group's button is selected
        // again.
        if (index == m_selectList)
        {
            cell.cellmanifest.selectBtn.DoSelect();
        }
    }
    /// <summary>
    /// 服务器标签
    /// </summary>
    /// <param name="poolcell"></param>
    /// <param name="index"></param>
    private void OnLableShowHandler(LoopViewPoolCell poolcell, int index)
    {
        ServerItemCell cell = poolcell as ServerItemCell;
        // The list position is the group's base plus the row. Group 0 of 3 starts at (3 - 0 - 1) *
        // 10 = 20, so with 23 servers rows 0 to 2 read keys 20 to 22.
        ServerListCfg cfg = m_serverListLoader.GetConfig(m_allServerList[(m_serverListCount - m_selectList - 1) * 10 + index]);
        if (cfg == null)
        {
            return;
        }
        SetText(cell.cellmanifest.name, cfg.sname);
        // Updates or adds, so each pooled object keeps one key, the last one shown in it.
        if (m_ServerIdDic.ContainsKey(cell.cacheObejct))
        {
            m_ServerIdDic[cell.cacheObejct] = cfg.idx;
        }
        else
        {
            m_ServerIdDic.Add(cell.cacheObejct, cfg.idx);
        }
    }
    /// <summary>
    /// 语言列表
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    private void OnLanguageShow(LoopViewPoolCell item, int index)
    {
        if (m_languageCfg != null)
        {
            // Rows start at 0 while config keys start at 1; a row beyond the count is left as it
            // is.
            if (index + 1 > m_languageCfg.Count)
            {
                return;
            }
            SellBagItemCell cell = item as SellBagItemCell;
            cell.Reset();
            LanguageCfg cfg = m_languageCfg[index + 1];
            SetText(cell.cellmanifest.star, GameItemUtil.GetLanguage( cfg.Language_String));
            SetPhoto(cell.cellmanifest.photo, cfg.Flag_No);
            // Component.name is the game object's name, and ExChangeLanguage parses this ID back
            // from the clicked object's name.
            cell.name = cfg.ID.ToString();
        }
    }
    /// <summary>
    /// 选中切换语言
    /// </summary>
    /// <param name="type"></param>
    /// <param name="go"></param>
    public void ExChangeLanguage(EventTriggerType  type, GameObject go)
    {
        SellBagItemCell cell = go.GetComponent<SellBagItemCell>();
        if (cell == null)
        {
            return;
        }
        // When a cell is given, the button copies that row's text and sprite and the 0 is not
        // used.
        InitLanguage(0, cell);
        SetActive(manifest.languageTra.gameObject, false);
        // OnStart passes this saved ID to InitLanguage on the next launch.
        PlayerPrefs.SetInt("Language", GameConvert.IntConvert( go.name));
        LanguagePackLoader.curLanguageIndex =  GameConvert.IntConvert(go.name);
        // Runs after the loader index is set, so the open panels see the new index.
        PanelManager.SetAllOpenPanelLanguage();
    }

    private void InitLanguage(int value, SellBagItemCell cell=null)
    {
        // The button's first child must hold the Text and its second child the SImage.
        Text nameTex = manifest.changeLanguageBtn.transform.GetChild(0).GetComponent<Text>();
        SImage img  = manifest.changeLanguageBtn.transform.GetChild(1).GetComponent<SImage>();
        if (nameTex != null)
        {
            if (cell != null)
            {
                SetText(nameTex, cell.cellmanifest.star.GetComponent<Text>().text);
                SetPhoto(img, cell.cellmanifest.photo.spriteName);
            }
            else 
            {
                // A value above the count returns and leaves the button unchanged.
                if (m_languageCfg == null || value > m_languageCfg.Count)
                {
                    return;
                }

                LanguageCfg cfg = m_languageCfg[value];
                SetText(nameTex, GameItemUtil.GetLanguage(cfg.Language_String));
                SetPhoto(img, cfg.Flag_No);
            } 
        }
    }
    /// <summary>
    /// 选择服务器列
    /// </summary>
    /// <param name="type"></param>
    /// <param name="go"></param>
    public void ServerListChoose(UnityEngine.EventSystems.EventTriggerType type, GameObject go)
    {
        // The clicked button's parent is the tab cell, and its position in the tab view becomes
        // the selected group.
        m_selectList = manifest.m_serverView.GetIndex(go.transform.parent as RectTransform);
        // The entry view is resumed with the new group's size, then the tab view is resumed so the
        // selection moves.
        manifest.m_detailedView.Resume(m_serverLableCount);
        manifest.m_serverView.Resume(m_serverListCount);
    }
    /// <summary>
    /// 服务器标签
    /// </summary>
    /// <param name="type"></param>
    /// <param name="go"></param>
    public void OnclickEvent(UnityEngine.EventSystems.EventTriggerType type, GameObject go)
    {
        // The out argument writes m_selectServer directly. On a miss it becomes null, and Connect
        // then does nothing. The choice reaches PlayerPrefs only when Connect runs.
        if (m_ServerIdDic.TryGetValue(go, out m_selectServer))
        {
            ServerListCfg cfg = m_serverListLoader.GetConfig(m_selectServer);
            SetObjectActive(m_serverList, false);
            SetText(manifest.m_servername, cfg.sname);
        }
    }
    /// <summary>
    /// 切换账号
    /// </summary>
    public void ChangeAccount()
    {
        PlatformManager.Logout();
        NetworkManager.LoginString = string.Empty;
        // Invoke finds getLogin by its name string, so the delayed login after the logout depends
        // on that method keeping its name.
        Invoke("getLogin", 2.3f);
    }
    public void getLogin()
    {
        PlatformManager.Login();

    }
}

public class ServerItemCellManifest
{

    [UIManifestComment("服务器名")]
    public Text name;
}
/// <summary>
/// A pooled row of the server entry view. The panel writes its name label and maps its cacheObejct
/// to a server key.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ServerItemCell : LoopViewPoolCell
{
    [UIComponentManifestAttribute(typeof(ServerItemCellManifest))]
    public string panelData;
    private ServerItemCellManifest m_manifest;

    public override void Init()
    {
        // Must run before cellmanifest or Reset are used, since both read m_manifest.
        m_manifest = ReadManifest<ServerItemCellManifest>(panelData);
    }
    public ServerItemCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }
    public override void Reset()
    {
        base.Reset();
        // Clears the name so a reused row shows nothing from its last server.
        m_manifest.name.text = string.Empty;
    }
}

public class ServerTabCellManifest
{

    [UIManifestComment("服务器列表Tab")]
    public Text label1;
    [UIManifestComment("选择服务器按钮")]
    public TriggerListener selectBtn;
}
/// <summary>
/// A pooled tab of the server group view. The panel writes the group's number range into label1 and
/// selects selectBtn for the chosen group.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ServerTabCell : LoopViewPoolCell
{
    [UIComponentManifestAttribute(typeof(ServerTabCellManifest))]
    public string panelData;
    private ServerTabCellManifest m_manifest;

    public override void Init()
    {
        m_manifest = ReadManifest<ServerTabCellManifest>(panelData);
    }
    public ServerTabCellManifest cellmanifest
    {
        get
        {
            return m_manifest;
        }
    }
    public override void Reset()
    {
        base.Reset();
        m_manifest.label1.text = string.Empty;

    }
}
