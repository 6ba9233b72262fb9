/*
 * Drives the heads-up display of a clone scene. On start it takes the scene's EventID, looks up
 * the matching rule config, and builds the info text, the level counter, the timers and the
 * skill-icon animation from that config plus scene and player properties. Server updates arrive
 * through the property, record and custom-message callbacks subscribed in Register, and each
 * callback refreshes only the UI piece it affects. OnUpdate ticks every countdown against server
 * time each frame. Placeholder names found while expanding text are remembered in lists and a
 * dictionary, so later property changes re-render only the text that depends on them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Text.RegularExpressions;
using System.Text;
using System;
using UnityEngine.Events;
using LitJson;

/// <summary>
/// Marks the class for XLua hotfix injection in stateless mode, so its methods can be replaced from
/// Lua at runtime.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CloneCommonPanel : UIBase
{
    /// <summary>
    /// Serialized data that Init hands to ReadManifest to build the manifest of UI references used
    /// everywhere below.
    /// </summary>
    [UIComponentManifest(typeof(CloneCommonPanelManifest))]
    public string panelData;

    private CloneCommonPanelManifest manifest;
    /// <summary>
    /// Rule config picked by the scene's EventID. It is the root of every lookup for level-counter,
    /// text and timer nodes, and when it is null InitData stops early.
    /// </summary>
    private RuleCfg m_cloneRuleCfg;
    /// <summary>
    /// First exe_level_counter node under the clone rule. SetLevelCounter does nothing while this
    /// is null.
    /// </summary>
    private RuleCfg m_levelCounterCfg;

    private NetObject m_player;
    private NetObject m_currentScene;

    /// <summary>
    /// Player property names referenced by {%name} placeholders. Each name is added once, and
    /// OnPropertyChanged re-renders the clone text when one of them changes.
    /// </summary>
    private List<string> m_clonePropList = new List<string>();
    /// <summary>
    /// Scene property names referenced by {&amp;expr} placeholders in the clone text.
    /// OnScenePropChanged re-renders the text when one of them changes.
    /// </summary>
    private List<string> m_cloneScenePropList = new List<string>();

    /// <summary>
    /// Set only for the NanTian event type. It sends the inspire button to BuyBuffPanel and turns
    /// on the reminder tweens in OnTweenPlay.
    /// </summary>
    private bool isInNanTian;
    /// <summary>
    /// Seconds gathered toward the next 5-second pulse of the inspire and exp tweens; each resets
    /// to 0 when its tween plays.
    /// </summary>
    private float m_inspireTime;
    private float m_expTime;
    /// <summary>
    /// Last percentage computed for MonsterExpRateAdd by CustomClonePropShow. While it is 0 or
    /// less, the exp tween keeps pulsing.
    /// </summary>
    private int m_nanTianExpAdd;

    private BuyBuffLoader m_buyBuffLoader;
    /// <summary>
    /// limitNum is read once in Init. curNum mirrors this player's inspire column from
    /// OnClonePropChanged, and the inspire tween keeps pulsing while curNum is below limitNum.
    /// </summary>
    private int limitNum;
    private int curNum;

    /// <summary>
    /// Begin countdown value that OnShowBeginTime sets to 3 and OnUpdate lowers once per second;
    /// lastShowBeginTime holds the Time.time of the last tick.
    /// </summary>
    private int showBeginTime;
    private float lastShowBeginTime;

    //通关结束倒计时
    private long m_finishTime;
    /// <summary>
    /// Text under sceneFinishCounter. It shows the seconds left until m_finishTime, which is in the
    /// same units as ServerTimeManager.GetServerTime; the difference is divided by 1000 for
    /// display.
    /// </summary>
    private Text m_finishCounterText;

    /// <summary>
    /// Language-resolved format for the current counter level. UpdateLevelCounter fills it with the
    /// remaining time.
    /// </summary>
    private string m_currentFormat;

    /// <summary>
    /// Static, so the counter deadline and level are shared by every instance of the panel and
    /// outlive any single one. Each scene property change updates one of them and reuses the other.
    /// </summary>
    private static long m_levelCounterFinishTime;

    private static int m_levelCounterLevel;

    private Text m_levelCounterText;
    private SImage m_levelCounterImage;

    /// <summary>
    /// exe_clone_text node whose title and contents are rendered. It stays null until
    /// CloneTextExeID points at such a node.
    /// </summary>
    private RuleCfg m_cloneTextCfg;

    private const string CLONE_PROP_REC_STR = "clone_prop_rec";
    private const string TIMER_REC_STR = "timer_rec";

    /// <summary>
    /// Column indexes of the clone_prop_rec record. GetCloneProp(string) reaches them by prefixing
    /// a placeholder name with CLONE_PROP_REC_ and parsing it case-insensitively, so {exp} reads
    /// column 1.
    /// </summary>
    public enum CLONE_PROP_REC
    {
        CLONE_PROP_REC_RGUID = 0,              //玩家guid
        CLONE_PROP_REC_EXP = 1,                //玩家exp
        CLONE_PROP_REC_INSPIRE_GLOBAL = 2,     //鼓舞当前值
        CLONE_PROP_REC_INSPIRE_EXP = 3,        //鼓舞加成的经验
        CLONE_PROP_REC_INSPIRE_CAPITAL0 = 4,   //鼓舞加成的通用货币
        CLONE_PROP_REC_INSPIRE_CAPITAL1 = 5,   //鼓舞加成的绑钻
    }

    /// <summary>
    /// Value of the first int in the inspire result message.
    /// </summary>
    public enum CLONE_INSPIRE_RESULT
    {
        CLONE_INSPIRE_GOLD_LIMIT = 0,          //充值货币不足
        CLONE_INSPIRE_GLOBAL_LIMIT = 1,        //鼓舞次数达到上限
        CLONE_INSPIRE_SUCCESS = 2,             //鼓舞成功
    }

    private TempSceneTimerInfo m_countDownInfo;//倒计时数据

    /// <summary>
    /// One on-screen countdown. Remaining time is continousTime minus the time elapsed since
    /// startTime, in milliseconds. goName is a path under the panel transform. The package_* fields
    /// hold raw language templates and the cur_* fields hold them after scene placeholders are
    /// filled in. args is the key into m_TimerActionDic.
    /// </summary>
    public class TempSceneTimerInfo
    {
        public long startTime;
        public int continousTime;
        public string goName;
        public string package_minute;
        public string package_second;
        public string cur_minute;
        public string cur_second;
        public string args;
    }

    /// <summary>
    /// Timers ticked every frame by OnCloneTimeUpdate. A timer leaves the list when it reaches zero
    /// or when RefreshTimerText rebuilds the list.
    /// </summary>
    private List<TempSceneTimerInfo> m_cloneTimerInfos = new List<TempSceneTimerInfo>();
    /// <summary>
    /// Listeners keyed by a timer's args string. Each receives the interval and start time of a
    /// matching timer.
    /// </summary>
    private Dictionary<string, UnityAction<int, long>> m_TimerActionDic = new Dictionary<string, UnityAction<int, long>>();
    /// <summary>
    /// Maps a scene property name to the timers whose templates used it, so OnScenePropChanged can
    /// expand those templates again when the property changes.
    /// </summary>
    private Dictionary<string, List<TempSceneTimerInfo>> m_TimerInfoDic = new Dictionary<string, List<TempSceneTimerInfo>>();

    private SkillCloneCfg m_skillCfg;

    #region init

    /// <summary>
    /// Builds the manifest and caches the buff purchase limit that OnTweenPlay compares curNum
    /// against.
    /// </summary>
    protected override void Init()
    {
        manifest = ReadManifest<CloneCommonPanelManifest>(panelData);
        m_buyBuffLoader = ConfigManager.Get<BuyBuffLoader>();
        limitNum = m_buyBuffLoader.GetLimitNum();
    }

    /// <summary>
    /// Shows or hides the button group and the exit button together.
    /// </summary>
    public void ShowView(bool isShow)
    {
        SetObjectActive(manifest.btnsGo.gameObject, isShow);
        SetObjectActive(manifest.exitBtn.gameObject, isShow);
    }

    /// <summary>
    /// Resets the tween timers and the NanTian flag before InitData, so a reopened panel does not
    /// carry over the old state.
    /// </summary>
    protected override void OnStart()
    {
        isInNanTian = false;
        m_inspireTime = 0;
        m_expTime = 0;
        InitData();
    }

    private void InitData()
    {
        m_player = NetObjectManager.MainPlayer;
        m_currentScene = NetObjectManager.Scene;
        // Exit goes through DoExitClone, which either quits at once or asks for confirmation
        // first.
        SetButton(manifest.exitBtn, EventTriggerType.PointerClick, DoExitClone);
        //关闭主界面任务面板
        PanelManager.ClosePanel("CityTaskUIPanel");
        // With EventID 0 as the default, a scene without the property looks up rule 0.
        var eventID = m_currentScene.GetProperty<int>("EventID", 0);
        m_cloneRuleCfg = ConfigManager.Get<RuleConfigCfgLoader>().GetRuleCfgByID(eventID);
        // Without a rule config, the level counter, clone text, timers and image animation are
        // never set up, and the counter Text fields stay null.
        if (m_cloneRuleCfg == null)
        {
            return;
        }

        m_levelCounterText = manifest.levelCounter.GetComponentInChildren<Text>();
        m_levelCounterImage = manifest.levelCounter.GetComponentInChildren<SImage>();

        m_finishCounterText = manifest.sceneFinishCounter.GetComponentInChildren<Text>();

        // A value of 0 or less leaves the clone text unset until the property changes later.
        var textID = m_currentScene.GetProperty<int>("CloneTextExeID", 0);
        SetCloneText(textID);

        // Only the first exe_level_counter node found is used.
        var levelCounterList = m_cloneRuleCfg.RecursiveFindChildByExecute("exe_level_counter");
        if (levelCounterList != null && levelCounterList.Count > 0)
        {
            m_levelCounterCfg = levelCounterList[0];
            var level = m_currentScene.GetProperty<int>("LCScoreLevel", 0);
            var finishTime = m_currentScene.GetProperty<long>("LCFinishTime", 0);
            SetLevelCounter(level, finishTime);
        }

        // Builds timers from the rows already present in timer_rec. OnTimerRec keeps the list in
        // step after that.
        RefreshTimerText();

        //刷新图片动态加载
        SetCloneImageInfo();


        // NanTian gets both the inspire and exp buttons and sets the flag; Trial gets only the
        // inspire button; any other event type gets neither.
        switch ((EventDefine)GameConvert.IntConvert(m_cloneRuleCfg.GetProp("EventDefine")))
        {
            case EventDefine.NanTian:
                //设置鼓舞按钮
                SetInspireBtn();

                //设置经验加成
                SetExpUpBtn();
                isInNanTian = true;
                break;
            case EventDefine.Trial:
                SetInspireBtn();
                break;
        }
    }
    #endregion

    #region system function
    /// <summary>
    /// Each frame it advances the level counter, the clone timers, the finish countdown and the
    /// reminder tweens, then the begin countdown.
    /// </summary>
    protected override void OnUpdate()
    {
        UpdateLevelCounter();
        OnCloneTimeUpdate();
        OnScnenEndCounter();
        OnTweenPlay();
        // Advances at most once per second of Time.time. Trace: after OnShowBeginTime shows 3, the
        // next qualifying frame writes 3 and lowers it to 2. Later ticks write 2, 1 and 0, and the
        // tick that writes 0 lowers it to -1 and hides the text.
        if (manifest.beginTimeText.gameObject.activeSelf && showBeginTime >= 0 && Time.time - lastShowBeginTime >= 1)
        {
            SetText(manifest.beginTimeText, GameItemUtil.GetLanguageThenFormat("public_46", showBeginTime.ToString()));
            showBeginTime--;
            lastShowBeginTime = Time.time;
            if (showBeginTime < 0)
            {
                SetActive(manifest.beginTimeText.gameObject, false);
            }
        }
    }

    protected override void Destroy()
    {
    }

    /// <summary>
    /// Subscribes on m_currentScene, which InitData assigns. UnRegister removes exactly the same
    /// set of handlers.
    /// </summary>
    protected override void Register()
    {
        NetObjectManager.MainPlayer.RegisterPropertyChange(OnPropertyChanged);
        m_currentScene.RegisterPropertyChange(OnScenePropChanged);
        m_currentScene.RegisterRecordChange(CLONE_PROP_REC_STR, OnClonePropChanged);
        m_currentScene.RegisterRecordChange(TIMER_REC_STR, OnTimerRec);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_INSPIRE_RESULT, OnInspireResult);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_FINISH_TIME, OnFinishTime);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_SHOW_BEGIN_TIME, OnShowBeginTime);
    }

    protected override void UnRegister()
    {
        // A null scene means InitData never ran, so every unsubscription is skipped.
        if (m_currentScene == null)
        {
            return;
        }
        NetObjectManager.MainPlayer.UnregisterPropertyChange(OnPropertyChanged);
        m_currentScene.UnregisterPropertyChange(OnScenePropChanged);
        m_currentScene.UnregisterRecordChange(CLONE_PROP_REC_STR, OnClonePropChanged);
        m_currentScene.UnregisterRecordChange(TIMER_REC_STR, OnTimerRec);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_INSPIRE_RESULT, OnInspireResult);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_FINISH_TIME, OnFinishTime);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_SHOW_BEGIN_TIME, OnShowBeginTime);
    }

    /// <summary>
    /// The payload is ignored. Each message restarts the begin countdown at 3 and shows it at once.
    /// </summary>
    private void OnShowBeginTime(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        showBeginTime = 3;
        SetActive(manifest.beginTimeText.gameObject, true);
        SetText(manifest.beginTimeText, GameItemUtil.GetLanguageThenFormat("public_46", showBeginTime.ToString()));
    }
    #endregion

    /// <summary>
    /// While the finish countdown runs, the quit is sent immediately with no prompt. Otherwise a
    /// confirmation dialog opens, with a separate message in question scenes, and the quit is sent
    /// only from its confirm callback.
    /// </summary>
    private void DoExitClone(EventTriggerType type, GameObject go)
    {
        if (m_finishTime > 0)
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CLONE_QUIT);
            return;
        }

        var panel = PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel");
        string message = MonoBehaviourSingleton<SceneDataManager>.Instance.IsQuestionScene(NetObjectManager.Scene) ? 
            GameItemUtil.GetLanguage("QuestionPanel_8") :
            GameItemUtil.GetLanguage("public_40");
        panel.Init(() =>
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CLONE_QUIT);
        }, null, message);
    }

    /// <summary>
    /// Counter properties update one half of the counter state and reuse the stored other half.
    /// Text properties re-render the clone text. Finally, every timer template that referenced this
    /// property is expanded again.
    /// </summary>
    private void OnScenePropChanged(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            case "LCFinishTime":
                var finishTime = GameConvert.LongConvert(newVal, 0);
                // Reuses the stored level so that only the deadline changes.
                SetLevelCounter(m_levelCounterLevel, finishTime);
                break;
            case "LCScoreLevel":
                var level = GameConvert.IntConvert(newVal, 0);
                SetLevelCounter(level, m_levelCounterFinishTime);
                break;
            case "CloneTextExeID":
                var textID = GameConvert.IntConvert(newVal, 0);
                SetCloneText(textID);
                break;
            default:
                if (m_cloneTextCfg == null)
                {

                }
                else if (propName.IndexOf("Temp") == 0)
                {
                    RefreshCloneText();
                }
                break;
        }

        // Covers {&expr} placeholders whose scene property was recorded while the text was
        // expanded.
        if (m_cloneScenePropList.Contains(propName))
        {
            RefreshCloneText();
        }

        List<TempSceneTimerInfo> infoList;
        if (m_TimerInfoDic.TryGetValue(propName, out infoList))
        {
            foreach (var info in infoList)
            {
                // Passes false so that expanding again does not add this timer to m_TimerInfoDic a
                // second time.
                info.cur_minute = FormatCloneTimerSceneString(info.package_minute, info, false);
                info.cur_second = FormatCloneTimerSceneString(info.package_second, info, false);
            }
        }
    }

    //设置经验加成按钮
    private void SetExpUpBtn()
    {
        SetObjectActive(manifest.expUpGo.gameObject, true);
        // The exp-up button opens CommonbuyitemPanel through DoExpUp.
        SetButton(manifest.expUpGo.GetComponent<TriggerListener>(), EventTriggerType.PointerClick, DoExpUp);
    }

    private void DoExpUp(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("CommonbuyitemPanel");
    }

    //超时副本结束倒计时
    private void OnScnenEndCounter()
    {
        if (m_finishTime <= 0)
        {
            return;
        }

        // Remaining whole seconds. For example, a deadline 65,500 ms after the current server time
        // shows 65.
        float currentTime = (m_finishTime - ServerTimeManager.GetServerTime()) / 1000;

        //服务器时间不同步
        currentTime = Mathf.Max(currentTime, 0f);
        // Clamping guards against a server-time skew that puts the deadline behind the clock. At
        // zero, m_finishTime is cleared, which stops these updates and makes DoExitClone ask for
        // confirmation again.
        if (currentTime <= 0)
        {
            m_finishTime = 0;
            return;
        }
        string info = GameItemUtil.GetLanguageThenFormat("CloneCommonPanel_1", ((int)currentTime).ToString());
        SetText(m_finishCounterText, info);
    }

    //通关结束
    private void OnFinishTime(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // The first int64 of the message is the absolute finish deadline, compared against server
        // time each frame.
        m_finishTime = varList.ReadInt64(0);
        SetObjectActive(manifest.sceneFinishCounter.gameObject, true);
    }






    private void SetInspireBtn()
    {
        SetObjectActive(manifest.inspireGo.gameObject, true);
        SetButton(manifest.inspireGo.GetComponent<TriggerListener>(), EventTriggerType.PointerClick, DoInspire);
    }

    private void DoInspire(EventTriggerType type, GameObject go)
    {
        // NanTian scenes buy buffs in BuyBuffPanel; other scenes with the inspire button open
        // InspireMainPanel.
        if (isInNanTian)
        {
            PanelManager.OpenPanel("BuyBuffPanel");
        }
        else
        {
            PanelManager.OpenPanel("InspireMainPanel");
        }
    }

    //鼓舞结果
    private void OnInspireResult(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // GOLD_LIMIT reads a second int and shows a message only when it is 0; any other value
        // stays silent. SUCCESS shows this player's formatted inspire value, so a stored 3 reads
        // as "30%".
        var result = (CLONE_INSPIRE_RESULT)varList.ReadInt32(0);
        switch (result)
        {
            case CLONE_INSPIRE_RESULT.CLONE_INSPIRE_GOLD_LIMIT:
                var optResult = varList.ReadInt32(1);
                if (optResult == 0)
                {
                    GameItemUtil.ShowSystemMessageByLanguage("system_91000015");
                }
                return;
            case CLONE_INSPIRE_RESULT.CLONE_INSPIRE_GLOBAL_LIMIT:
                GameItemUtil.ShowSystemMessageByLanguage("system_91000017");
                break;
            case CLONE_INSPIRE_RESULT.CLONE_INSPIRE_SUCCESS:
                //播放飘字
                var exp = GetCloneProp(CLONE_PROP_REC.CLONE_PROP_REC_INSPIRE_GLOBAL);
                GameItemUtil.ShowSystemMessageByLanguage("system_91000016", exp);
                break;
        }
    }

    /// <summary>
    /// Works only in NanTian scenes. The inspire tween plays every 5 seconds while clone_prop_rec
    /// has no rows or curNum is below limitNum. The exp tween plays every 5 seconds while no exp
    /// bonus is known. Each timer stops gathering time while its condition is false.
    /// </summary>
    private void OnTweenPlay()
    {
        if (isInNanTian)
        {
            // Counts the rows of the whole record, not only this player's rows.
            var inspireValue = NetObjectManager.Scene.GetRecordRowNum(CLONE_PROP_REC_STR);
            if (inspireValue <= 0)
            {
                m_inspireTime += Time.deltaTime;
                if (m_inspireTime >= 5)
                {
                    manifest.m_inspireTween.Play();
                    m_inspireTime = 0;
                }
            }
            else if (curNum < limitNum)
            {
                m_inspireTime += Time.deltaTime;
                if (m_inspireTime >= 5)
                {
                    manifest.m_inspireTween.Play();
                    m_inspireTime = 0;
                }
            }

            if (m_nanTianExpAdd <= 0)
            {
                m_expTime += Time.deltaTime;
                if (m_expTime >= 5)
                {
                    manifest.m_expTween.Play();
                    m_expTime = 0;
                }
            }
        }
    }

    #region level counter

    //设置目标完成进度
    private void SetLevelCounter(int level, long finishTime)
    {
        // level indexes the parallel semicolon lists levels, texts and images; with "a;b;c" in
        // levels, only levels 0 to 2 are accepted. An out-of-range level returns before the stored
        // level and deadline are touched. The texts and images lists must also have an entry at
        // the accepted index.
        if (m_levelCounterCfg == null)
        {
            return;
        }

        //如果不在这些等级范围内则返回
        var levelConfig = m_levelCounterCfg.GetProp("levels");
        var levelArray = levelConfig.Split(';');
        if (levelArray.Length <= level)
        {
            return;
        }

        // Stored in the static fields read by UpdateLevelCounter and OnScenePropChanged.
        m_levelCounterLevel = level;
        m_levelCounterFinishTime = finishTime;

        var format = m_levelCounterCfg.GetProp("texts");
        var currentFormat = format.Split(';')[level];
        m_currentFormat = GameItemUtil.GetLanguage(currentFormat);

        var image = m_levelCounterCfg.GetProp("images");
        var currentPhoto = image.Split(';')[level];

        SetObjectActive(manifest.levelCounter.gameObject, true);
        SetPhoto(m_levelCounterImage, currentPhoto);
    }

    //调整进度
    private void UpdateLevelCounter()
    {
        // Runs each frame while a deadline is set. The remaining seconds are formatted by
        // TimeFloatParseString into m_currentFormat, and the deadline is cleared once it passes,
        // leaving the last text in place.
        if (m_levelCounterFinishTime <= 0)
        {
            return;
        }
        float currentTime = (m_levelCounterFinishTime - ServerTimeManager.GetServerTime()) / 1000;
        if (currentTime <= 0)
        {
            m_levelCounterFinishTime = 0;
            return;
        }

        string timeString = GameItemUtil.TimeFloatParseString((int)currentTime);
        SetText(m_levelCounterText, GameItemUtil.FormatStringByLanguage(m_currentFormat, timeString));
    }

    #endregion

    //副本信息
    private void SetCloneText(int exeID)
    {
        // Only ids above 0 whose rule node is exe_clone_text replace the current text config;
        // anything else leaves the shown text as it was.
        if (exeID <= 0)
        {
            return;
        }
        var ruleCfg = m_cloneRuleCfg.RecursiveFindChildByExecute(exeID);
        if (!ruleCfg.NodeName.Equals("exe_clone_text"))
        {
            return;
        }
        SetCloneText(ruleCfg);        
    }

    //设置副本文本
    private void SetCloneText(RuleCfg ruleCfg)
    {
        m_cloneTextCfg = ruleCfg;
        RefreshCloneText();
    }

    /// <summary>
    /// The title is one language key. contents is a comma-separated list of language keys, each
    /// looked up, given a trailing newline and expanded by FormatCloneString, and lines that expand
    /// to an empty string are dropped before the joined text is shown.
    /// </summary>
    private void RefreshCloneText()
    {
        if (m_cloneTextCfg == null)
        {
            return;
        }

        string cloneTitleStr = m_cloneTextCfg.GetProp("clone_title");
        string cloneTextStr = m_cloneTextCfg.GetProp("contents");

        string[] texts = cloneTextStr.Split(',');

        LanguagePackLoader lanPackLoader = ConfigManager.Get<LanguagePackLoader>();
        SetText(manifest.cloneTitle, lanPackLoader.GetConfig(cloneTitleStr));

        StringBuilder showString = new StringBuilder();
        for (int i = 0; i < texts.Length; i++)
        {
            string contentStr = texts[i];
            string content = lanPackLoader.GetConfig(contentStr) + "\n";
            string resultStr = FormatCloneString(content);
            if (string.IsNullOrEmpty(resultStr))
            {
                continue;
            }
            showString = showString.Append(resultStr);
        }

        SetText(manifest.cloneText, showString);
        SetObjectActive(manifest.cloneTextGo.gameObject, true);
    }

    //格式化副本文本
    private String FormatCloneString(string content)
    {
        if (string.IsNullOrEmpty(content))
        {
            return string.Empty;
        }

        if (m_currentScene == null)
        {
            return string.Empty;
        }

        //角色属性替换:{level}
        MatchCollection characterMatches = Regex.Matches(content, "\\{[a-zA-Z_]+\\}");
        var characterMatchcount = characterMatches.Count;
        for (int i = 0; i < characterMatchcount; i++)
        {
            string match = characterMatches[i].Value;
            MatchCollection itemMatchs = Regex.Matches(match, "[a-zA-Z_]+");
            var prop = itemMatchs[0].Value;
            var propValue = GetCloneProp(prop);
            content = content.Replace(match, propValue);
        }

        //角色属性替换:{%level}
        characterMatches = Regex.Matches(content, "\\{%[a-zA-Z_]+\\}");
        characterMatchcount = characterMatches.Count;
        for (int i = 0; i < characterMatchcount; i++)
        {
            string match = characterMatches[i].Value;
            MatchCollection itemMatchs = Regex.Matches(match, "[a-zA-Z_]+");
            var prop = itemMatchs[0].Value;
            var objValue = m_player.GetProperty<object>(prop, null);
            string value = CustomClonePropShow(prop, objValue);
            content = content.Replace(match, value);
            // Recorded so that OnPropertyChanged knows this player property affects the text.
            if (!m_clonePropList.Contains(prop))
            {
                m_clonePropList.Add(prop);
            }
        }

        //副本属性替换:{&Temp1}、{&Difficulty}
        characterMatches = Regex.Matches(content, "\\{&[a-zA-Z_\\d\\+\\-\\*\\/]+\\}");
        characterMatchcount = characterMatches.Count;
        for (int i = 0; i < characterMatchcount; i++)
        {
            string match = characterMatches[i].Value;
            MatchCollection itemMatchs = Regex.Matches(match, "[a-zA-Z_\\d\\+\\-\\*\\/]+");
            var prop = string.Empty;
            var operatorChar = string.Empty;
            var operatorValue = string.Empty;
            // Splits the captured expression into the property name and the operator parts, which
            // CustomCloneScenePropShow applies; for example, {&Temp1*2} reads Temp1.
            RuleUtils.FormatCloneCommonSceneProperty(itemMatchs[0].Value, out prop, out operatorChar, out operatorValue);
            var objValue = m_currentScene.GetProperty<object>(prop, null);
            var value = CustomCloneScenePropShow(prop, objValue, operatorChar, operatorValue);
            content = content.Replace(match, value);
            if (!m_cloneScenePropList.Contains(prop))
            {
                m_cloneScenePropList.Add(prop);
            }
        }

        //副本属性替换:{1}
        characterMatches = Regex.Matches(content, "\\{\\d+\\}");
        characterMatchcount = characterMatches.Count;
        for (int i = 0; i < characterMatchcount; i++)
        {
            string match = characterMatches[i].Value;
            MatchCollection itemMatchs = Regex.Matches(match, "\\d+");
            // {3} becomes the scene int property Temp3, or 0 when it is absent.
            var prop = string.Format("Temp{0}", itemMatchs[0].Value);

            var value = m_currentScene.GetProperty<int>(prop, 0).ToString();
            content = content.Replace(match, value);
        }
        return GameItemUtil.FormatStringByLanguage(content);
    }

    private void OnPropertyChanged(NetObject netObj, string propName, object oldVal, object newVal)
    {
        // Only player properties that appeared in a {%name} placeholder trigger a re-render.
        if (m_clonePropList.Contains(propName))
        {
            RefreshCloneText();
        }
    }
    //角色属性替换:{level}
    private string GetCloneProp(string prop)
    {
        // For example, "inspire_global" becomes CLONE_PROP_REC_inspire_global, which parses
        // case-insensitively to column 2.
        var rec_str = string.Format("CLONE_PROP_REC_{0}", prop);
        var rec = (CLONE_PROP_REC)Enum.Parse(typeof(CLONE_PROP_REC), rec_str, true);
        return GetCloneProp(rec);
    }

    /// <summary>
    /// Scans clone_prop_rec for rows whose RGuid column equals the main player's RGuid, and the
    /// last matching row wins. With no match the result stays "0". The raw value goes through
    /// FormatMoneyToString, and need_format then applies the per-column display rules.
    /// </summary>
    public static string GetCloneProp(CLONE_PROP_REC col, bool need_format = true)
    {
        var player = NetObjectManager.MainPlayer;
        var scene = NetObjectManager.Scene;

        var guid = player.GetProperty<long>("RGuid", 0);
        var row_num = scene.GetRecordRowNum(CLONE_PROP_REC_STR);
        string ret = "0";
        for (int i = 0; i < row_num; i++)
        {
            var rowGuid = GameConvert.LongConvert(scene.GetRecordValue(CLONE_PROP_REC_STR, i, (int)CLONE_PROP_REC.CLONE_PROP_REC_RGUID), 0);
            if (rowGuid != guid)
            {
                continue;
            }

            ret = GameItemUtil.FormatMoneyToString(GameConvert.LongConvert(scene.GetRecordValue(CLONE_PROP_REC_STR, i, (int)col), 0));
        }

        if (need_format)
        {
            ret = CustomClonePropShow(col, ret);
        }

        return ret;
    }

    /// <summary>
    /// MonsterExpRateAdd shows the buff bonus and caches it in m_nanTianExpAdd, which also stops
    /// the exp tween once it is positive. TeamID shows a solo message for one member or fewer;
    /// otherwise it reads the config value exp/team{count} as a fraction, so 0.25 shows as "25%".
    /// </summary>
    private string CustomClonePropShow(string prop, object obj)
    {
        string valueString = obj == null ? "0" : obj.ToString();
        switch (prop)
        {
            case "MonsterExpRateAdd":

                var value = GetExpAdd();
                m_nanTianExpAdd = value;
                if (value <= 0)
                {
                    return GameItemUtil.GetLanguage("EmoshenyuanPanel_17");
                }
                return string.Format("{0}%", value);
            case "TeamID":
                var count = NetObjectManager.MainPlayer.GetRecordRowNum("team_rec");
                if (count <= 1)
                {
                    return GameItemUtil.GetLanguage("EmoshenyuanPanel_18");
                }
                var percentStr = ConfigManager.Get<SystemCfgLoader>().GetSystemConfig("exp", string.Format("team{0}", count));
                var percent = GameConvert.FloatConvert(percentStr, 0);
                return string.Format("{0}%", (int)Mathf.Ceil(percent * 100));
            default:
                return valueString;
        }
    }

    /// <summary>
    /// Returns the bonus of the first buffer_rec row whose buff id, in column 1, is one of the
    /// listed ids. The value comes from that buff rule's single exe_modify_property node, scaled by
    /// 100 and rounded up, so 0.5 gives 50. A missing rule, or a node count other than one, gives
    /// 0.
    /// </summary>
    private int GetExpAdd()
    {
        var rowNum = NetObjectManager.MainPlayer.GetRecordRowNum("buffer_rec");
        if (rowNum < 0)
        {
            return 0;
        }

        for (int i = 0; i < rowNum; i++)
        {
            var bufferID = GameConvert.IntConvert(m_player.GetRecordValue("buffer_rec", i, 1));
            switch (bufferID)
            {
                case 210001:
                case 210002:
                case 210003:
                    var ruleCfg = ConfigManager.Get<RuleConfigCfgLoader>().GetRuleCfgByID(bufferID);
                    if (ruleCfg == null)
                    {
                        return 0;
                    }
                    var cfgList = ruleCfg.RecursiveFindChildByExecute("exe_modify_property");

                    if (cfgList.Count != 1)
                    {
                        return 0;
                    }
                    var ruleValue = GameConvert.FloatConvert(cfgList[0].GetProp("value"));
                    return (int)Mathf.Ceil(ruleValue * 100);
            }
        }
        return 0;
    }
    //副本信息
    private string CustomCloneScenePropShow(string prop, object value, string operatorChar, string operatorValue)
    {
        string valueString = GameConvert.StringConvert(value);

        if (!string.IsNullOrEmpty(operatorChar) && !string.IsNullOrEmpty(operatorValue))
        {
            var valueStr = GameConvert.FloatConvert(valueString);
            var opValue = GameConvert.FloatConvert(operatorValue);
            switch (operatorChar)
            {
                case "+":
                    valueString = GameConvert.StringConvert(valueStr + opValue);
                    break;
                case "-":
                    valueString = GameConvert.StringConvert(valueStr - opValue);
                    break;
                case "*":
                    valueString = GameConvert.StringConvert(valueStr * opValue);
                    break;
                case "/":
                    valueString = GameConvert.StringConvert(valueStr / opValue);
                    break;
            }
        }        
        
        switch (prop)
        {
            case "Difficulty":
                return GameItemUtil.GetLanguage(string.Format("Difficulty_{0}", valueString));
            default:
                return valueString;
        }       
    }
    
    /// <summary>
    /// The inspire count 0 shows a language text. Any other count gets "0%" appended to its string,
    /// so "3" becomes "30%".
    /// </summary>
    private static string CustomClonePropShow(CLONE_PROP_REC prop, string value)
    {
        switch (prop)
        {
            case CLONE_PROP_REC.CLONE_PROP_REC_INSPIRE_GLOBAL:
                var num = GameConvert.IntConvert(value);
                if (num == 0)
                {
                    return GameItemUtil.GetLanguage("EmoshenyuanPanel_16");
                }
                return string.Format("{0}0%", value);
            default:
                return value;
        }
    }

    private void OnClonePropChanged(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        // Changes to other players' rows are ignored, because the panel shows only the main
        // player's clone values.
        var guid = NetObjectManager.MainPlayer.GetProperty<long>("RGuid", 0);
        var rowGuid = GameConvert.LongConvert(netObj.GetRecordValue(CLONE_PROP_REC_STR, row, (int)CLONE_PROP_REC.CLONE_PROP_REC_RGUID));
        if (guid != rowGuid)
        {
            return;
        }

        RefreshCloneText();
        // For the inspire column, the count is mirrored into curNum, and BuyBuffPanel closes once
        // the count equals NumLimit of buff config 0.
        if (column == (int)CLONE_PROP_REC.CLONE_PROP_REC_INSPIRE_GLOBAL)
        {
            var heXie = ConfigManager.Get<BuyBuffLoader>().GetConfig(0);
            var limit = heXie.NumLimit;
            var num = GameConvert.IntConvert(netObj.GetRecordValue(CLONE_PROP_REC_STR, row, column), 0);
            curNum = num;
            if (limit.Equals(num))
            {
                PanelManager.ClosePanel("BuyBuffPanel");
            }
        }
    }

    /// <summary>
    /// Delegates with the same key are combined. Timers already running whose args equal the key
    /// are replayed at once, so a late subscriber still gets their interval and start time. Only
    /// timers created by OnTimerRec carry args.
    /// </summary>
    public void RegisterTimerAction(string key, UnityAction<int, long> action)
    {
        UnityAction<int, long> actions;
        if (m_TimerActionDic.TryGetValue(key, out actions))
        {
            actions += action;
            m_TimerActionDic[key] = actions;
        }
        else
        {
            m_TimerActionDic.Add(key, action);
        }

        foreach (var info in m_cloneTimerInfos)
        {
            if (info.args != null && info.args.Equals(key))
            {
                action(info.continousTime, info.startTime);
            }
        }
    }

    /// <summary>
    /// Removes one delegate. The key disappears when no delegates remain, and an unknown key is a
    /// no-op.
    /// </summary>
    public void UnRegisterTimeAction(string key, UnityAction<int, long> action)
    {
        UnityAction<int, long> actions;
        if (m_TimerActionDic.TryGetValue(key, out actions))
        {
            actions -= action;
            if (actions == null)
            {
                m_TimerActionDic.Remove(key);
            }
            else
            {
                m_TimerActionDic[key] = actions;
            }
        }
    }

    private void OnTimerRec(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        // Any change other than a row add rebuilds every timer from the record, and the rebuilt
        // timers have no args.
        if (changeType != NetObjectRecordChangeTypes.ROW_ADD)
        {
            RefreshTimerText();
            return;
        }

        var timerScene = NetObjectManager.Scene;
        // Record columns are 0 for the rule execute id, 1 for the start time and 2 for the
        // listener key.
        var exeID = GameConvert.IntConvert(timerScene.GetRecordValue(TIMER_REC_STR, row, 0), 0);
        var startTime = GameConvert.LongConvert(timerScene.GetRecordValue(TIMER_REC_STR, row, 1), 0);
        var args = timerScene.GetRecordValue(TIMER_REC_STR, row, 2).ToString();

        var timeInfo = SetCloneTimer(exeID, startTime, args);
        if (timeInfo != null)
        {
            m_cloneTimerInfos.Add(timeInfo);
        }
    }


    private void SetCountDownInfo()
    {
        var startTime = NetObjectManager.Scene.GetProperty<long>("StartTime", 0);
        if (startTime <= ServerTimeManager.GetServerTime())
        {
            return;
        }

        var answerTime = GameConvert.IntConvert(m_cloneRuleCfg.GetProp("CountDownTime"));
        m_countDownInfo = new TempSceneTimerInfo();
        m_countDownInfo.startTime = startTime - answerTime;
        m_countDownInfo.continousTime = answerTime;
        m_countDownInfo.goName = "CloneInfo/BeginTime";
        m_countDownInfo.package_second = "public_9";
        SetObjectActive(this.transform, m_countDownInfo.goName, true);
    }

    /// <summary>
    /// Hides each current timer's object before rebuilding, so timers whose rows are gone do not
    /// stay visible.
    /// </summary>
    private void RefreshTimerText()
    {
        foreach (var info in m_cloneTimerInfos)
        {
            SetActive(this.transform, info.goName, false);
        }
        m_cloneTimerInfos.Clear();

        var timerScene = NetObjectManager.Scene;
        var rowNum = timerScene.GetRecordRowNum(TIMER_REC_STR);

        for (int i = 0; i < rowNum; i++)
        {
            var exeID = GameConvert.IntConvert(timerScene.GetRecordValue(TIMER_REC_STR, i, 0), 0);
            var startTime = GameConvert.LongConvert(timerScene.GetRecordValue(TIMER_REC_STR, i, 1), 0);

            var timeInfo = SetCloneTimer(exeID, startTime);
            if (timeInfo == null)
            {
                continue;
            }
            m_cloneTimerInfos.Add(timeInfo);
        }
    }

    private TempSceneTimerInfo SetCloneTimer(int exeID, long startTime, string args = null)
    {
        // An id of 0 or less, or a node that is not op_timer, produces no timer.
        if (exeID <= 0)
        {
            return null;
        }
        var ruleCfg = m_cloneRuleCfg.RecursiveFindChildByExecute(exeID);
        if (!ruleCfg.NodeName.Equals("op_timer"))
        {
            return null;
        }

        return SetCloneTimer(ruleCfg, startTime, args);
    }

    private TempSceneTimerInfo SetCloneTimer(RuleCfg ruleCfg, long startTime, string args)
    {
        // The interval becomes continousTime, in the same millisecond units as the start time that
        // TimerUpdate subtracts.
        var timeValue = GameConvert.IntConvert(ruleCfg.GetProp("interval"), 0);
        UnityAction<int, long> action;
        // Listeners are notified before the display checks, so they still receive the timer when
        // it has no visible text.
        if (!string.IsNullOrEmpty(args) && m_TimerActionDic.TryGetValue(args, out action))
        {
            action(timeValue, startTime);
        }

        var raiseList = ruleCfg.FindChildByExecute("raise");
        if (raiseList == null || raiseList.Count == 0)
        {
            return null;
        }
        RuleCfg textCfg = raiseList[0];
        var exeList = textCfg.RecursiveFindChildByExecute("exe_text");
        if (exeList == null || exeList.Count == 0)
        {
            return null;
        }

        var showTime = string.Empty;
        var goName = string.Empty;
        var minute = string.Empty;
        // With one exe_text node there is only a seconds template. With two or more, the first
        // supplies the seconds template and the second supplies the minute template, and the
        // second node's target path replaces the first. Further nodes are ignored.
        if (exeList.Count == 1)
        {
            if (!AnalyseText(exeList[0], out showTime, out goName))
            {
                return null;
            }
        }
        else
        {
            if (!AnalyseText(exeList[0], out showTime, out goName))
            {
                return null;
            }

            if (!AnalyseText(exeList[1], out minute, out goName))
            {
                return null;
            }
        }

        var info = new TempSceneTimerInfo();
        info.startTime = startTime;
        info.continousTime = timeValue;
        info.goName = goName;
        info.package_minute = minute;
        info.package_second = showTime;
        info.cur_minute = FormatCloneTimerSceneString(info.package_minute, info, true);
        info.cur_second = FormatCloneTimerSceneString(info.package_second, info, true);
        info.args = args;
        SetObjectActive(this.transform, info.goName, true);
        return info;
    }

    /// <summary>
    /// The text must be exactly "languageKey,objectPath" with a non-empty path;
    /// "someKey,CloneInfo/Timer" yields the language entry for someKey and the path
    /// CloneInfo/Timer.
    /// </summary>
    private bool AnalyseText(RuleCfg cfg, out string package, out string goName)
    {
        package = string.Empty;
        goName = string.Empty;
        var text = cfg.GetProp("text");
        var strs = text.Split(',');
        if (strs.Length != 2)
        {
            return false;
        }

        goName = strs[1];
        if (string.IsNullOrEmpty(goName))
        {
            return false;
        }

        package = ConfigManager.Get<LanguagePackLoader>().GetConfig(strs[0]);
        return true;
    }

    private void OnCloneTimeUpdate()
    {
        // Ticks each active timer in list order.
        for (int i = 0; i < m_cloneTimerInfos.Count; i++)
        {
            var info = m_cloneTimerInfos[i];
            TimerUpdate(info);
        }
    }

    private bool TimerUpdate(TempSceneTimerInfo info)
    {
        // For example, continousTime 90000 started 15000 ms ago gives 75 seconds. That is at least
        // 60, so the minute template receives 1 and 15. Below 60 the seconds template receives the
        // plain count.
        var showTime = (int)(info.continousTime - (ServerTimeManager.GetServerTime() - info.startTime)) / 1000;
        if (showTime <= 0)
        {
            // At zero the scene's auto-move is started, the display is hidden and the timer leaves
            // the active list.
            MonoBehaviourSingleton<SceneDataManager>.Instance.InitAutoMove();
            SetObjectActive(this.transform, info.goName, false);
            m_cloneTimerInfos.Remove(info);
            return true;
        }

        string showTimeStr = string.Empty;
        if (showTime >= 60)
        {
            var minute = showTime / 60;
            var second = showTime % 60;
            showTimeStr = GameItemUtil.FormatStringByLanguage(info.cur_minute, minute.ToString(), second.ToString());
        }
        else
        {
            showTimeStr = GameItemUtil.FormatStringByLanguage(info.cur_second, showTime.ToString());
        }

        // The text is written to the first Text component under the timer's target object.
        SetText(GetTargetGameObject(info.goName).GetComponentInChildren<Text>(), showTimeStr);
        return false;
    }

    //副本倒计时
    private string FormatCloneTimerSceneString(string content, TempSceneTimerInfo timerInfo, bool needRecord = true)
    {
        // Only {&expr} placeholders are replaced here, so other braces such as {0} remain for the
        // FormatStringByLanguage call in TimerUpdate, which receives the minute and second values.
        if (string.IsNullOrEmpty(content))
        {
            return string.Empty;
        }

        if (m_currentScene == null)
        {
            return string.Empty;
        }

        //副本属性替换:{&Temp1}、{&Difficulty}
        MatchCollection characterMatches = Regex.Matches(content, "\\{&[a-zA-Z_\\d\\+\\-\\*\\/]+\\}");
        int characterMatchcount = characterMatches.Count;
        characterMatchcount = characterMatches.Count;
        for (int i = 0; i < characterMatchcount; i++)
        {
            string match = characterMatches[i].Value;
            MatchCollection itemMatchs = Regex.Matches(match, "[a-zA-Z_\\d\\+\\-\\*\\/]+");
            var prop = string.Empty;
            var operatorChar = string.Empty;
            var operatorValue = string.Empty;
            RuleUtils.FormatCloneCommonSceneProperty(itemMatchs[0].Value, out prop, out operatorChar, out operatorValue);
            var objValue = m_currentScene.GetProperty<object>(prop, null);
            var value = CustomCloneScenePropShow(prop, objValue, operatorChar, operatorValue);
            content = content.Replace(match, value);
            // Records the timer under the property name so that OnScenePropChanged can expand its
            // templates again.
            if (needRecord)
            {
                List<TempSceneTimerInfo> infos = new List<TempSceneTimerInfo>();
                if (!m_TimerInfoDic.TryGetValue(prop, out infos))
                {
                    infos = new List<TempSceneTimerInfo>();
                    m_TimerInfoDic.Add(prop, infos);
                }
                infos.Add(timerInfo);
            }
        }
        return content;
    }

    private void SetCloneImageInfo()
    {
        // Keyed by the clone rule's ID. Without a matching config, no icon animation runs.
        m_skillCfg = ConfigManager.Get<SkillCloneCfgLoader>().GetConfig(m_cloneRuleCfg.ID);
        if (m_skillCfg == null)
        {
            return;
        }
        StartCoroutine(SkillCloneImageAnim());
    }

    /// <summary>
    /// Chooses an item by the player's Prof and uses its CustomArgs as a skill rule ID to get
    /// SkillIcon. The floating dynamic image then moves from the canvas origin to the static
    /// image's position over about one second. At the end the static image takes the same icon and
    /// the floating one is hidden.
    /// </summary>
    private IEnumerator SkillCloneImageAnim()
    {
        SetObjectActive(manifest.cloneImage.gameObject, false);
        SetObjectActive(manifest.dynamicImage.gameObject, true);

        int prof = EntityManager.MainPlayer.NetObject.GetProperty<int>("Prof", 0);
        int itemID = m_skillCfg.GetItemByProf(prof);
        ItemMainCfg itemMainCfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(itemID);
        int skillID = GameConvert.IntConvert(itemMainCfg.CustomArgs);
        RuleCfg skillCfg = ConfigManager.Get<RuleConfigCfgLoader>().GetRuleCfgByID(skillID);
        var skillIcon = skillCfg.GetProp("SkillIcon");
        if (!string.IsNullOrEmpty(skillIcon))
        {
            SetPhoto(manifest.dynamicImage, skillIcon);
        }

        float time = 0;
        GameObject canvas = GameObject.Find("_Canvas");
        Camera uiCamera = canvas.GetComponent<Canvas>().worldCamera;
        Vector2 targetPos;
        // Converts the static image's world position to screen space through the UI camera, then
        // to a local point in the canvas rect, which is the tween target.
        RectTransformUtility.ScreenPointToLocalPointInRectangle
            (
                canvas.transform as RectTransform,
                uiCamera.WorldToScreenPoint(manifest.cloneImage.position),
                uiCamera,
                out targetPos
            );
        while (time < 1f)
        {
            (manifest.dynamicImage as RectTransform).anchoredPosition = Vector2.Lerp(Vector2.zero, targetPos, time);
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        SetPhoto(manifest.cloneImage, skillIcon);
        SetObjectActive(manifest.cloneImage.gameObject, true);
        SetObjectActive(manifest.dynamicImage.gameObject, false);

        yield break;
    }

    /// <summary>
    /// Item ids of 0 or less are currencies and take their photo from the capital config. Positive
    /// ids try the item config, then the equipment config, which alone sets stars, then the rune
    /// config. When no photo is found, the cell is left unchanged.
    /// </summary>
    public static void SetDropItem(BossHomeDropCell cell, int itemID)
    {
        string photoName = null;
        int itemQuality = 0;
        int star = 0;
        if (itemID <= 0)
        {
            photoName = GameItemUtil.GetCapitalCfg(itemID).Photo;
        }
        else
        {
            ItemMainCfg itemMainCfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(itemID);
            if (null == itemMainCfg)
            {
                EquipMainCfg equipMainCfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(itemID);
                if (null != equipMainCfg)
                {
                    star = equipMainCfg.Star;
                    itemQuality = equipMainCfg.Color;
                    photoName = equipMainCfg.Photo;
                }
                else
                {
                    RuneMainCfg runeMainCfg = ConfigManager.Get<RuneMainCfgLoader>().GetConfig(itemID);
                    if (null != runeMainCfg)
                    {
                        star = 0;
                        itemQuality = runeMainCfg.Color;
                        photoName = runeMainCfg.Photo;
                    }
                }
            }
            else
            {
                itemQuality = itemMainCfg.Color;
                photoName = itemMainCfg.SmallPhoto;
            }
        }

        if (string.IsNullOrEmpty(photoName))
        {
            return;
        }
        cell.cellmanifest.icon.SetSpriteName(photoName);
        // Quality is clamped to at least 1, so color 0 uses the quality_1 frame.
        itemQuality = Mathf.Max(1, itemQuality);
        cell.cellmanifest.frame.SetSpriteName(string.Format("quality_{0}", itemQuality));
        // Shows star1 up to the star count and hides the rest up to star4; with 2 stars, star1 and
        // star2 show and star3 and star4 hide.
        for (int i = 1; i <= star; i++)
        {
            cell.cellmanifest.starGo.FindChild(string.Format("star{0}", i)).gameObject.SetActive(true);
        }
        for (int i = star + 1; i < 5; i++)
        {
            cell.cellmanifest.starGo.FindChild(string.Format("star{0}", i)).gameObject.SetActive(false);
        }
        cell.SetItemID(itemID);
    }

    public static void DoShowInfoPanel(int itemID)
    {
        // Opens the tips view for the item id with no extra argument.
        TipsUtil.OnlyShowTipsByID(itemID, null);
    }
}
