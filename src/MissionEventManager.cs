/*
 * Maintains the client's set of mission events, built from server-synchronised records on the main
 * player (event_record_rec, event_push_rec) and on the current scene (scene_event_rec,
 * scene_command_rec, group_info_rec). On EnterScene it subscribes to changes in those records and
 * loads the player's rows. Each later row add, change or removal adds, updates or drops a
 * MissionEvent or one of its MissionExecute entries, and listeners hear about it through
 * onMissionInfoChanged. Every frame, Update attaches a player that arrived late, measures the
 * player's distance to each execute's target, and raises collect or dialog callbacks or sends a
 * raise message to the server. It also resolves the group's main event. ExitScene clears the
 * missions, unsubscribes and resets the shared static state.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionEventManager : ManagerTemplate<MissionEventManager>
{
    #region 游戏事件

    /// <summary>
    /// Missions grouped by EVENT_TYPE and then by rule ID. Lookups by rule ID scan every inner
    /// dictionary and return the first match, so each rule ID is meant to live in only one of them.
    /// </summary>
    private static Dictionary<EVENT_TYPE, Dictionary<int, MissionEvent>> missionDic
        = new Dictionary<EVENT_TYPE, Dictionary<int, MissionEvent>>();

    /// <summary>
    /// Executes for which IsTakeJoinEvent succeeded. They are kept here instead of inside their
    /// rule. The rule they point to is loaded from scene progress, and when their row is removed or
    /// changed, that pointed-to rule is removed.
    /// </summary>
    private static List<MissionExecute> m_takeEventList = new List<MissionExecute>();

    /// <summary>
    /// Executes whose trigger range the player is currently inside. An execute is added after it
    /// fires and removed once the player leaves, so each entry into the range fires only once.
    /// </summary>
    private List<MissionExecute> m_triggerStayMissionList = new List<MissionExecute>();

    /// <summary>
    /// From Update, triggerKey is 0, and npcEntity is null when the target is a fixed position.
    /// From OnCollectEventTriggerRaised, npcEntity is always null.
    /// </summary>
    public delegate void OnCollectEventTriggerIn(MissionExecute missionEvent, NpcEntity npcEntity, long triggerKey);

    public delegate void OnCollectEventTriggerOut(MissionExecute missionEvent, NpcEntity npcEntity, long triggerKey);

    public delegate void OnDialogEventRaised(MissionExecute missionEvent, NpcEntity npcEntity, long triggerKey);

    /// <summary>
    /// The datas payload varies: AddMission and ChangeMission pass the MissionEvent object, while
    /// RemoveMission passes the int rule ID. Listeners must handle both.
    /// </summary>
    public delegate void OnMissionInfoChanged(MissionEventChangedType missionChangedType, params object[] datas);

    /// <summary>
    /// LoadManager sets these, or Update does when the main player appears after EnterScene.
    /// ExitScene resets them to null.
    /// </summary>
    private static NetObject m_player;
    private static BaseEntity m_playerEntity;
    private static NetObject m_currentScene;
    /// <summary>
    /// Rule ID of the group's main event. A value of 0 means not yet resolved, and
    /// CheckGroupMission then retries every frame. It is reset when that rule is removed or on
    /// scene exit.
    /// </summary>
    private static int m_groupMainEventID = 0;

    private static OnMissionInfoChanged onMissionInfoChanged;
    private static OnCollectEventTriggerIn onCollectEventTriggerIn;
    private static OnCollectEventTriggerOut onCollectEventTriggerOut;
    private static OnDialogEventRaised onDialogEventRaised;

    #endregion 游戏事件

    #region 资源变量

    /// <summary>
    /// Record names on the player (event_record_rec, event_push_rec) and on the scene (the other
    /// three). They must match the server's record names for the change callbacks to fire.
    /// </summary>
    private const string EVENT_RECORD_REC_STR = "event_record_rec";
    private const string EVENT_PUSH_REC_STR = "event_push_rec";
    private const string SCENE_EVENT_REC_STR = "scene_event_rec";
    private const string SCENE_COMMAND_REC_STR = "scene_command_rec";
    private const string GROUP_INFO_REC_STR = "group_info_rec";

    #endregion 资源变量

    #region 实现自AbstractManager

    /// <summary>
    /// Hooks scene entry and exit. All mission state is built in LoadManager and torn down in
    /// ExitScene, so nothing exists between scenes.
    /// </summary>
    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, LoadManager);
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, ExitScene);
    }

    /// <summary>
    /// The scene must be assigned before the player is handled, because InitMissions reads scene
    /// records through ReadSceneProgressThenAdd. If the player is still null here, Update does the
    /// same registration and loading later.
    /// </summary>
    private static void LoadManager(GameEventTypes eventType, object[] args)
    {
        m_currentScene = NetObjectManager.Scene;
        if (m_currentScene != null)
        {
            m_currentScene.RegisterRecordChange(SCENE_EVENT_REC_STR, OnSceneEventRecChangeCallback);
            m_currentScene.RegisterRecordChange(SCENE_COMMAND_REC_STR, OnSceneCommandRecChangeCallback);
        }

        m_player = NetObjectManager.MainPlayer;
        if (m_player != null)
        {
            m_player.RegisterRecordChange(EVENT_RECORD_REC_STR, OnEventRecordRecChangeCallback);
            m_player.RegisterRecordChange(EVENT_PUSH_REC_STR, OnEventPushRecChangeCallback);
            InitMissions();
        }

        m_playerEntity = EntityManager.MainPlayer;
    }

    /// <summary>
    /// Columns used from scene_command_rec: 2 is the exe ID, 3 the remaining count and 4 the rule
    /// ID, matching ReadSceneProgressThenAdd. Added rows are not handled here.
    /// </summary>
    private static void OnSceneCommandRecChangeCallback(NetObject netObj, string recordName,
        NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        if (netObj.ID != m_currentScene.ID)
            return;
        switch (changeType)
        {
            case NetObjectRecordChangeTypes.RemoveRow:
            {
                // On RemoveRow the row is already gone, so IDs are read from oldValue, the removed
                // row's values as a list.
                int ruleID = GameConvert.IntConvert((oldValue as List<object>)[4]);
                int exeID = GameConvert.IntConvert((oldValue as List<object>)[2]);
                RemoveMissionExecute(ruleID, exeID);
            }
            break;
            case NetObjectRecordChangeTypes.SetValue:
            {
                int ruleID = GameConvert.IntConvert(m_currentScene.GetRecordValue(recordName, row, 4));
                int exeID = GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, 2));
                MissionExecute missionExe = FindMissionExecute(ruleID, exeID);
                if (missionExe == null)
                    break;
                // Whichever column changed, only the remaining count from column 3 is copied to
                // the execute before listeners are told.
                missionExe.m_restCount = GameConvert.IntConvert(m_currentScene.GetRecordValue(recordName, row, 3));
                HandleMissionEventChanged(missionExe.m_missionEvent, MissionEventChangedType.ChangeMission);
            }
            break;
        }
    }

    /// <summary>
    /// Reacts only to a change in column 2, the schedule of the rule whose ID is in column 0.
    /// </summary>
    private static void OnSceneEventRecChangeCallback(NetObject netObj, string recordName,
        NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        if (netObj.ID != m_currentScene.ID || changeType != NetObjectRecordChangeTypes.SetValue || column != 2)
            return;
        int ruleID = GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, 0));
        int schedule = GameConvert.IntConvert(m_currentScene.GetRecordValue(recordName, row, 2));
        // Only push-type missions carry a schedule, so rules stored as any other type are ignored.
        PushMissionEvent pushMissionEvent = FindMissionByRuleID(ruleID) as PushMissionEvent;
        if (pushMissionEvent == null)
            return;
        pushMissionEvent.m_curSchedule = schedule;
        HandleMissionEventChanged(pushMissionEvent, MissionEventChangedType.ChangeMission);
    }

    /// <summary>
    /// Rebuilds missions from the player's current rows. Normal rows come first, then push rows,
    /// each push rule being expanded from scene records.
    /// </summary>
    private static void InitMissions()
    {
        if (m_player == null)
            return;
        int missionCount = m_player.GetRecordRowNum(EVENT_RECORD_REC_STR);
        for (int i = 0; i < missionCount; i++)
        {
            int ruleID = GameConvert.IntConvert(m_player.GetRecordValue(EVENT_RECORD_REC_STR, i, (int)EVENT_RECOfRD_REC.EVENT_RECORD_RULE));
            int exeID = GameConvert.IntConvert(m_player.GetRecordValue(EVENT_RECORD_REC_STR, i, (int)EVENT_RECOfRD_REC.EVENT_RECORD_EXE));
            int cmdID = GameConvert.IntConvert(m_player.GetRecordValue(EVENT_RECORD_REC_STR, i, (int)EVENT_RECOfRD_REC.EVENT_RECORD_CMD));
            int restCount = GameConvert.IntConvert(m_player.GetRecordValue(EVENT_RECORD_REC_STR, i, (int)EVENT_RECOfRD_REC.EVENT_RECORD_COUNT));

            AddMissionEvent(ruleID, exeID, cmdID, restCount);
        }

        // Push rows give only a rule ID. Execute details and schedule come from the scene records.
        missionCount = m_player.GetRecordRowNum(EVENT_PUSH_REC_STR);
        for (int i = 0; i < missionCount; i++)
        {
            int ruleID = GameConvert.IntConvert(m_player.GetRecordValue(EVENT_PUSH_REC_STR, i, (int)EVENT_PUSH_REC.EVENT_PUSH_ID));
            ReadSceneProgressThenAdd(ruleID);
        }
    }

    #endregion 实现自AbstractManager

    #region 事件注册

    /// <summary>
    /// After subscribing, it replays AddMission for every stored mission. The delegate is
    /// multicast, so listeners registered earlier receive these replays too.
    /// </summary>
    public static void RegisterMissionChanged(OnMissionInfoChanged callback)
    {
        onMissionInfoChanged += callback;

        foreach (KeyValuePair<EVENT_TYPE, Dictionary<int, MissionEvent>> missionKeypair in missionDic)
        {
            Dictionary<int, MissionEvent> missionEventDic = missionKeypair.Value;
            foreach (KeyValuePair<int, MissionEvent> child in missionEventDic)
            {
                HandleMissionEventChanged(child.Value, MissionEventChangedType.AddMission);
            }
        }
    }

    /// <summary>
    /// Each of the Register methods subscribes a callback to one multicast delegate, and the
    /// Unregister methods below remove it again. Registering the same callback twice makes it run
    /// twice.
    /// </summary>
    public static void RegisterCollectEventTriggerIn(OnCollectEventTriggerIn callback)
    {
        onCollectEventTriggerIn += callback;
    }

    public static void RegisterCollectEventTriggerOut(OnCollectEventTriggerOut callback)
    {
        onCollectEventTriggerOut += callback;
    }

    public static void RegisterDialogEventRaised(OnDialogEventRaised callback)
    {
        onDialogEventRaised += callback;
    }

    /// <summary>
    /// Unsubscribing does not replay any RemoveMission notices.
    /// </summary>
    public static void UnRegisterMissionChanged(OnMissionInfoChanged callback)
    {
        onMissionInfoChanged -= callback;
    }

    public static void UnRegisterCollectEventTriggerIn(OnCollectEventTriggerIn callback)
    {
        onCollectEventTriggerIn -= callback;
    }

    public static void UnRegisterCollectEventTriggerOut(OnCollectEventTriggerOut callback)
    {
        onCollectEventTriggerOut -= callback;
    }

    public static void UnRegisterDialogEventRaised(OnDialogEventRaised callback)
    {
        onDialogEventRaised -= callback;
    }

    #endregion 事件注册

    #region 外部调用

    /// <summary>
    /// 增加任务
    /// </summary>
    /// <param name="ruleID"></param>
    /// <param name="exeID"></param>
    /// <param name="cmdID"></param>
    /// <param name="restCount"></param>
    private static void AddMissionEvent(int ruleID, int exeID, int cmdID, int restCount)
    {
        // There are three outcomes. A take-join execute goes to m_takeEventList. An execute for a
        // rule already stored as a NormalMissionEvent is appended to it. Otherwise a new rule,
        // built from the same IDs, is stored and announced.
        NormalMissionEvent oldMissionEvent = FindMissionByRuleID(ruleID) as NormalMissionEvent;
        NormalMissionEvent missionEvent = oldMissionEvent;
        if (missionEvent == null)
        {
            missionEvent = new NormalMissionEvent(ruleID, exeID, cmdID, restCount);
        }

        MissionExecute missionExe = new MissionExecute(exeID, cmdID, restCount, missionEvent);
        TakeEventParam takeParam;
        // The take-join execute is not stored in its own rule. The rule named in takeParam is
        // loaded from scene progress instead.
        if (missionExe.IsTakeJoinEvent(out takeParam))
        {
            m_takeEventList.Add(missionExe);
            ReadSceneProgressThenAdd(takeParam.ruleID);
        }
        else if (oldMissionEvent != null)
        {
            // Appending raises no notification here.
            oldMissionEvent.AddExecute(missionExe);
        }
        else
        {
            EVENT_TYPE eventType = missionEvent.EventType;
            Dictionary<int, MissionEvent> missionEventDic;
            if (!missionDic.TryGetValue(eventType, out missionEventDic))
            {
                missionEventDic = new Dictionary<int, MissionEvent>();
                missionDic.Add(eventType, missionEventDic);
            }

            // Dictionary.Add throws if this rule ID already exists in the same inner dictionary.
            missionEventDic.Add(missionEvent.m_ruleID, missionEvent);
            HandleMissionEventChanged(ruleID, MissionEventChangedType.AddMission);
        }
    }

    /// <summary>
    /// 增加任务
    /// </summary>
    /// <param name="ruleID"></param>
    /// <param name="exeID"></param>
    /// <param name="cmdID"></param>
    /// <param name="restCount"></param>
    private static void AddMissionEvent(int ruleID, int exeID, int cmdID, int restCount, int schedule)
    {
        // Push counterpart of the overload above, carrying the scene schedule. It is reached only
        // from ReadSceneProgressThenAdd, which raises ChangeMission after it.
        PushMissionEvent oldMissionEvent = FindMissionByRuleID(ruleID) as PushMissionEvent;
        PushMissionEvent missionEvent = oldMissionEvent;
        if (missionEvent == null)
        {
            missionEvent = new PushMissionEvent(ruleID, exeID, cmdID, restCount, schedule);
        }

        MissionExecute missionExe = new MissionExecute(exeID, cmdID, restCount, missionEvent);
        TakeEventParam takeParam;
        if (missionExe.IsTakeJoinEvent(out takeParam))
        {
            m_takeEventList.Add(missionExe);
            ReadSceneProgressThenAdd(takeParam.ruleID);
        }
        else if (oldMissionEvent != null)
        {
            oldMissionEvent.AddExecute(missionExe);
        }
        else
        {
            EVENT_TYPE eventType = missionEvent.EventType;
            Dictionary<int, MissionEvent> missionEventDic;
            if (!missionDic.TryGetValue(eventType, out missionEventDic))
            {
                missionEventDic = new Dictionary<int, MissionEvent>();
                missionDic.Add(eventType, missionEventDic);
            }

            missionEventDic.Add(missionEvent.m_ruleID, missionEvent);
            HandleMissionEventChanged(ruleID, MissionEventChangedType.AddMission);
        }
    }

    #endregion 外部调用

    #region 对外方法

    /// <summary>
    /// 对射线触发的对话事件进行判断
    /// </summary>
    /// <param name="ruleID"></param>
    /// <param name="exeID"></param>
    /// <returns></returns>
    public static void OnDialogPosRaised(int ruleID, int exeID, long triggerKey)
    {
        // Entry point for dialog positions hit by a ray. It forwards to listeners only when the
        // rule and execute are currently known, and passes no NPC.
        MissionExecute exe = FindMissionExecute(ruleID, exeID);
        if (exe == null)
            return;
        if (onDialogEventRaised != null)
        {
            onDialogEventRaised(exe, null, triggerKey);
        }
    }

    /// <summary>
    /// 对触发器触发的进入事件进行判断
    /// </summary>
    /// <param name="ruleID"></param>
    /// <param name="exeID"></param>
    /// <returns></returns>
    public static void OnCollectEventTriggerRaised(int ruleID, int exeID, long triggerKey)
    {
        // Entry point for a trigger's enter event, forwarding in the same way as
        // OnDialogPosRaised.
        MissionExecute exe = FindMissionExecute(ruleID, exeID);
        if (exe == null)
            return;
        if (onCollectEventTriggerIn != null)
        {
            onCollectEventTriggerIn(exe, null, triggerKey);
        }
    }

    /// <summary>
    /// 对触发器触发的退出事件进行判断
    /// </summary>
    /// <param name="ruleID"></param>
    /// <param name="exeID"></param>
    /// <returns></returns>
    public static void OnCollectEventTriggerUnraised(int ruleID, int exeID, long triggerKey)
    {
        // Entry point for a trigger's exit event. Unknown rule or exe IDs are ignored.
        MissionExecute exe = FindMissionExecute(ruleID, exeID);
        if (exe == null)
            return;
        if (onCollectEventTriggerOut != null)
        {
            onCollectEventTriggerOut(exe, null, triggerKey);
        }
    }

    /// <summary>
    /// 根据任务ID查找任务包
    /// </summary>
    /// <param name="ruleID"></param>
    /// <returns></returns>
    public static MissionEvent FindMissionByRuleID(int ruleID)
    {
        // Linear scan over every inner dictionary. Returns null if no event type holds the rule.
        foreach (KeyValuePair<EVENT_TYPE, Dictionary<int, MissionEvent>> missionKeypair in missionDic)
        {
            Dictionary<int, MissionEvent> missionEventDic = missionKeypair.Value;
            foreach (KeyValuePair<int, MissionEvent> child in missionEventDic)
            {
                if (ruleID.Equals(child.Key))
                {
                    return child.Value;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 根据任务ID和执行体ID查找子任务
    /// </summary>
    /// <param name="ruleID"></param>
    /// <param name="exeID"></param>
    /// <returns></returns>
    public static MissionExecute FindMissionExecute(int ruleID, int exeID)
    {
        // Returns null when the rule is unknown, otherwise whatever the rule's FindExecute gives
        // for exeID.
        MissionEvent missionEvent = FindMissionByRuleID(ruleID);
        if (missionEvent == null)
            return null;
        return missionEvent.FindExecute(exeID);
    }

    /// <summary>
    /// 根据任务ID和执行体ID删除子任务
    /// </summary>
    /// <param name="ruleID"></param>
    /// <param name="exeID"></param>
    /// <returns></returns>
    private static bool RemoveMissionExecute(int ruleID, int exeID)
    {
        // A take-join execute is resolved first. In that case the rule it points to is removed and
        // the stored rule is left as it is.
        if (IsCompleteTakeEventExecute(ruleID, exeID))
        {
            return true;
        }

        MissionEvent missionEvent = FindMissionByRuleID(ruleID);
        if (missionEvent == null)
            return false;

        // Once one execute is removed, the whole rule is dropped from missionDic, without calling
        // MissionComplete.
        if (!missionEvent.RemoveExecute(exeID))
            return false;

        foreach (KeyValuePair<EVENT_TYPE, Dictionary<int, MissionEvent>> missionKeypair in missionDic)
        {
            Dictionary<int, MissionEvent> missionEventDic = missionKeypair.Value;
            if (missionEventDic.Remove(ruleID))
            {
                if (ruleID.Equals(m_groupMainEventID))
                {
                    m_groupMainEventID = 0;
                }
                if (onMissionInfoChanged != null)
                {
                    // Notice carries the int rule ID, not the MissionEvent object.
                    onMissionInfoChanged(MissionEventChangedType.RemoveMission, ruleID);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据任务ID删除任务
    /// </summary>
    /// <param name="ruleID"></param>
    /// <returns></returns>
    private static bool RemoveMissionEvent(int ruleID)
    {
        // Drops a whole rule and calls MissionComplete on it. Used for push rows and for rules
        // reached through take-join executes.
        MissionEvent missionEvent = FindMissionByRuleID(ruleID);
        if (missionEvent == null)
            return false;

        foreach (KeyValuePair<EVENT_TYPE, Dictionary<int, MissionEvent>> missionKeypair in missionDic)
        {
            Dictionary<int, MissionEvent> missionEventDic = missionKeypair.Value;
            if (missionEventDic.Remove(ruleID))
            {
                // MissionComplete runs only after the rule has left the dictionary, so a rule
                // found by FindMissionByRuleID but held in no inner dictionary would not be
                // completed.
                missionEvent.MissionComplete();
                if (ruleID.Equals(m_groupMainEventID))
                {
                    m_groupMainEventID = 0;
                }
                if (onMissionInfoChanged != null)
                {
                    onMissionInfoChanged(MissionEventChangedType.RemoveMission, ruleID);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Looks for a take-join execute matching the rule and exe IDs. It checks again that the
    /// execute is take-join, to obtain the target rule ID. That target rule is removed and the
    /// entry deleted from the list, and the method returns at once, so the list is not iterated
    /// after RemoveAt.
    /// </summary>
    private static bool IsCompleteTakeEventExecute(int ruleID, int exeID)
    {
        for (int i = 0; i < m_takeEventList.Count; i++)
        {
            MissionExecute other = m_takeEventList[i];
            if (other.m_missionEvent.m_ruleID.Equals(ruleID) && other.m_exeID.Equals(exeID))
            {
                TakeEventParam otherParam;
                if (other.IsTakeJoinEvent(out otherParam))
                {
                    ruleID = otherParam.ruleID;
                    RemoveMissionEvent(ruleID);
                    m_takeEventList.RemoveAt(i);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 清空任务列表
    /// </summary>
    private static void ClearMissions()
    {
        // Sends RemoveMission with the rule ID for each stored rule, then empties missionDic.
        // MissionComplete is not called.
        foreach (KeyValuePair<EVENT_TYPE, Dictionary<int, MissionEvent>> missionKeypair in missionDic)
        {
            Dictionary<int, MissionEvent> missionEventDic = missionKeypair.Value;
            foreach (KeyValuePair<int, MissionEvent> child in missionEventDic)
            {
                if (onMissionInfoChanged != null)
                {
                    onMissionInfoChanged(MissionEventChangedType.RemoveMission, child.Key);
                }
            }
        }

        missionDic.Clear();
    }

    #endregion 对外方法

    #region 监听处理

    /// <summary>
    /// Missions are cleared while m_player and m_currentScene are still set, then the callbacks are
    /// detached and the statics reset. A new EnterScene therefore starts from an empty state.
    /// </summary>
    private static void ExitScene(GameEventTypes eventType, object[] args)
    {
        ClearMissions();

        if (m_currentScene != null)
        {
            m_currentScene.UnregisterRecordChange(SCENE_EVENT_REC_STR, OnSceneEventRecChangeCallback);
            m_currentScene.UnregisterRecordChange(SCENE_COMMAND_REC_STR, OnSceneCommandRecChangeCallback);
        }

        if (m_player != null)
        {
            m_player.UnregisterRecordChange(EVENT_RECORD_REC_STR, OnEventRecordRecChangeCallback);
            m_player.UnregisterRecordChange(EVENT_PUSH_REC_STR, OnEventPushRecChangeCallback);
        }
        m_player = null;
        m_playerEntity = null;
        m_currentScene = null;
        m_groupMainEventID = 0;
    }

    /// <summary>
    /// Does nothing if the rule is not stored, for example when ReadSceneProgressThenAdd found no
    /// matching rows.
    /// </summary>
    private static void HandleMissionEventChanged(int ruleID, MissionEventChangedType missionEventType)
    {
        MissionEvent missionEvent = FindMissionByRuleID(ruleID);
        if (missionEvent == null)
            return;
        HandleMissionEventChanged(missionEvent, missionEventType);
    }

    /// <summary>
    /// Every change is logged with the rule text before listeners are called with the MissionEvent
    /// object.
    /// </summary>
    private static void HandleMissionEventChanged(MissionEvent missionEvent, MissionEventChangedType missionEventType)
    {
        Debug.LogFormat("Mission {0}: rule {1} {2}", missionEventType, missionEvent.m_ruleID, missionEvent.GetRuleText());

        if (onMissionInfoChanged != null)
        {
            onMissionInfoChanged(missionEventType, missionEvent);
        }
    }

    /// <summary>
    /// Changes from other objects are ignored. On RemoveRow the IDs come from oldValue because the
    /// row no longer exists.
    /// </summary>
    private static void OnEventRecordRecChangeCallback(NetObject netObj, string recordName,
        NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        if (netObj.ID != m_player.ID)
            return;
        switch (changeType)
        {
            case NetObjectRecordChangeTypes.RemoveRow:
                {
                    int ruleID = GameConvert.IntConvert((oldValue as List<object>)[(int)EVENT_RECOfRD_REC.EVENT_RECORD_RULE]);
                    int exeID = GameConvert.IntConvert((oldValue as List<object>)[(int)EVENT_RECOfRD_REC.EVENT_RECORD_EXE]);
                    RemoveMissionExecute(ruleID, exeID);
                }
                break;
            case NetObjectRecordChangeTypes.AddRow:
                {
                    int ruleID = GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, (int)EVENT_RECOfRD_REC.EVENT_RECORD_RULE));
                    int exeID = GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, (int)EVENT_RECOfRD_REC.EVENT_RECORD_EXE));
                    int cmdID = GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, (int)EVENT_RECOfRD_REC.EVENT_RECORD_CMD));
                    int restCount = GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, (int)EVENT_RECOfRD_REC.EVENT_RECORD_COUNT));
                    AddMissionEvent(ruleID, exeID, cmdID, restCount);
                }
                break;
            case NetObjectRecordChangeTypes.SetValue:
                OnEventRecordRecValueChange(netObj, recordName, row, column, oldValue);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The execute is found by its exe ID before the change and then refreshed from the current
    /// row.
    /// </summary>
    private static void OnEventRecordRecValueChange(NetObject netObj, string recordName, int row, int column, object oldValue)
    {
        int ruleID = GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, (int)EVENT_RECOfRD_REC.EVENT_RECORD_RULE));
        // If the exe column itself changed, oldValue holds the previous ID under which the execute
        // is still stored. For example, if the exe column goes from 3 to 4, execute 3 is found and
        // its m_exeID becomes 4.
        int exeID = column == (int)EVENT_RECOfRD_REC.EVENT_RECORD_EXE ?
            GameConvert.IntConvert(oldValue) : GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, (int)EVENT_RECOfRD_REC.EVENT_RECORD_EXE));
        if (IsCompleteTakeEventExecute(ruleID, exeID))
        {
            return;
        }

        NormalMissionEvent missionEvent = FindMissionByRuleID(ruleID) as NormalMissionEvent;
        if (missionEvent == null)
            return;

        MissionExecute missionExe = missionEvent.FindExecute(exeID);
        // exe, cmd and count are copied from the row as it now stands.
        missionExe.m_exeID = GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, (int)EVENT_RECOfRD_REC.EVENT_RECORD_EXE));
        missionExe.m_cmdID = GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, (int)EVENT_RECOfRD_REC.EVENT_RECORD_CMD));
        missionExe.m_restCount = GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, (int)EVENT_RECOfRD_REC.EVENT_RECORD_COUNT));
        HandleMissionEventChanged(missionEvent, MissionEventChangedType.ChangeMission);
    }

    /// <summary>
    /// Push rows carry only a rule ID, so SetValue has nothing to update.
    /// </summary>
    private static void OnEventPushRecChangeCallback(NetObject netObj, string recordName,
        NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        if (netObj.ID != m_player.ID)
            return;
        switch (changeType)
        {
            case NetObjectRecordChangeTypes.RemoveRow:
                {
                    int ruleID = GameConvert.IntConvert((oldValue as List<object>)[(int)EVENT_PUSH_REC.EVENT_PUSH_ID]);
                    // Removing a push row drops the whole rule and completes it.
                    RemoveMissionEvent(ruleID);
                }
                break;
            case NetObjectRecordChangeTypes.AddRow:
                {
                    int ruleID = GameConvert.IntConvert(netObj.GetRecordValue(recordName, row, (int)EVENT_PUSH_REC.EVENT_PUSH_ID));
                    ReadSceneProgressThenAdd(ruleID);
                }
                break;
            case NetObjectRecordChangeTypes.SetValue:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Resolves the group's main event rule once and then stops until the ID is reset. The scene's
    /// EventID property is tried first. Failing that, the player's GroupID is matched against
    /// group_info_rec. If nothing matches, the method runs again next frame.
    /// </summary>
    private void CheckGroupMission()
    {
        if (m_player == null || m_currentScene == null)
            return;
        if (m_groupMainEventID != 0)
            return;
        m_groupMainEventID = m_currentScene.GetProperty<int>("EventID");
        if (m_groupMainEventID != 0)
        {
            ReadSceneProgressThenAdd(m_groupMainEventID);
            return;
        }
        // Columns in group_info_rec: 0 is the group ID and 3 the main event rule ID. The first
        // matching row wins.
        int groupID = m_player.GetProperty<int>("GroupID");
        if (groupID != 0)
        {
            int groupCount = m_currentScene.GetRecordRowNum(GROUP_INFO_REC_STR);
            for (int i = 0; i < groupCount; i++)
            {
                if (GameConvert.IntConvert(m_currentScene.GetRecordValue(GROUP_INFO_REC_STR, i, 0)).Equals(groupID))
                {
                    m_groupMainEventID = GameConvert.IntConvert(m_currentScene.GetRecordValue(GROUP_INFO_REC_STR, i, 3));
                    ReadSceneProgressThenAdd(m_groupMainEventID);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Expands a rule into push executes from scene records. Column 2 of scene_event_rec gives the
    /// schedule. Each scene_command_rec row whose column 4 equals ruleID gives cmd (0), exe (2) and
    /// count (3). Without a scene nothing is read and no notification is sent.
    /// </summary>
    private static void ReadSceneProgressThenAdd(int ruleID)
    {
        if (m_currentScene == null)
            return;
        int progressCount = m_currentScene.GetRecordRowNum(SCENE_EVENT_REC_STR);
        for (int i = 0; i < progressCount; i++)
        {
            if (GameConvert.IntConvert(m_currentScene.GetRecordValue(SCENE_EVENT_REC_STR, i, 0)).Equals(ruleID))
            {
                int schedule = GameConvert.IntConvert(m_currentScene.GetRecordValue(SCENE_EVENT_REC_STR, i, 2));
                int comCount = m_currentScene.GetRecordRowNum(SCENE_COMMAND_REC_STR);
                for (int j = 0; j < comCount; j++)
                {
                    if (GameConvert.IntConvert(m_currentScene.GetRecordValue(SCENE_COMMAND_REC_STR, j, 4)).Equals(ruleID))
                    {
                        int cmdID = GameConvert.IntConvert(m_currentScene.GetRecordValue(SCENE_COMMAND_REC_STR, j, 0));
                        int exeID = GameConvert.IntConvert(m_currentScene.GetRecordValue(SCENE_COMMAND_REC_STR, j, 2));
                        int restCount = GameConvert.IntConvert(m_currentScene.GetRecordValue(SCENE_COMMAND_REC_STR, j, 3));

                        // This instance is built only to ask for its host type. Only scene, pub,
                        // group or clone hosts are stored, through the push overload of
                        // AddMissionEvent.
                        PushMissionEvent missionEvent = new PushMissionEvent(ruleID, exeID, cmdID, restCount, schedule);
                        EVENT_HOST_TYPE missionHostType = missionEvent.GetHostType();
                        if (missionHostType == EVENT_HOST_TYPE.EVENT_HOST_SCENE || missionHostType == EVENT_HOST_TYPE.EVENT_HOST_PUB || missionHostType == EVENT_HOST_TYPE.EVENT_HOST_GROUP || missionHostType == EVENT_HOST_TYPE.EVENT_HOST_CLONE)
                            AddMissionEvent(ruleID, exeID, cmdID, restCount, schedule);
                    }
                }
            }
        }

        // Runs even when no rows matched, in which case the int overload finds no rule and does
        // nothing. A newly stored rule thus gets AddMission followed by ChangeMission.
        HandleMissionEventChanged(ruleID, MissionEventChangedType.ChangeMission);
    }

    /// <summary>
    /// Needs a player entity before any execute is checked. Once that is in place, every execute of
    /// every stored rule is run through ExecuteUpdate, and group resolution is retried afterwards.
    /// </summary>
    public void Update()
    {
        // The main player comes on the client's ready, after EnterScene: its records are read once
        // it is there.
        if (m_player == null && m_currentScene != null && NetObjectManager.MainPlayer != null)
        {
            m_player = NetObjectManager.MainPlayer;
            m_player.RegisterRecordChange(EVENT_RECORD_REC_STR, OnEventRecordRecChangeCallback);
            m_player.RegisterRecordChange(EVENT_PUSH_REC_STR, OnEventPushRecChangeCallback);
            InitMissions();
            m_playerEntity = EntityManager.MainPlayer;
        }
        if (m_playerEntity == null)
            return;
        // Listeners reached from ExecuteUpdate run inside this enumeration of the dictionaries,
        // and Dictionary enumeration does not allow adding or removing entries meanwhile.
        foreach (KeyValuePair<EVENT_TYPE, Dictionary<int, MissionEvent>> missionKeypair in missionDic)
        {
            Dictionary<int, MissionEvent> missionEventDic = missionKeypair.Value;
            foreach (KeyValuePair<int, MissionEvent> child in missionEventDic)
            {
                MissionEvent missionEvent = child.Value;
                if (missionEvent != null)
                {
                    List<MissionExecute> executeList = missionEvent.m_missionExecutes;
                    for (int i = 0; i < executeList.Count; i++)
                    {
                        ExecuteUpdate(executeList[i]);
                    }
                }
            }
        }
        CheckGroupMission();
    }

    /// <summary>
    /// Collect executes raise in or out callbacks on every frame, without any state. Other executes
    /// use m_triggerStayMissionList so they fire once per entry into range.
    /// </summary>
    private void ExecuteUpdate(MissionExecute execute)
    {
        if (execute == null)
            return;

        CollectEventParam collectParam;
        if (execute.IsCollectEvent(out collectParam))
        {
            // Collect checks run only for player-hosted missions.
            if (execute.m_missionEvent.GetHostType() != EVENT_HOST_TYPE.EVENT_HOST_PLAYER)
                return;
            Vector3 playerPos = m_playerEntity.Position;
            Vector3 missionPos = collectParam.position;
            if (collectParam.configID != 0)
            {
                List<NpcEntity> npcList = new List<NpcEntity>();
                // With a config ID, each NPC sharing that ID is tested against the player, and in
                // or out is raised once per NPC.
                EntityManager.FindEntitiesByConfigID(ref npcList, collectParam.configID);
                float range = collectParam.range;
                foreach (NpcEntity npcEntity in npcList)
                {
                    missionPos = npcEntity.Position;
                    // A zero configured range is replaced by the first NPC's Range property, and
                    // that value then stays in use for the rest of the list. For example, with
                    // range 0 and a first NPC Range of 5, every NPC this frame is tested against
                    // 5.
                    if (range == 0)
                    {
                        range = npcEntity.NetObject.GetProperty<float>("Range");
                    }
                    // Within the range, boundary included, counts as inside; strictly beyond it
                    // counts as out.
                    float dis = Vector3.Distance(missionPos, playerPos);
                    if (dis > range)
                    {
                        if (onCollectEventTriggerOut != null)
                        {
                            onCollectEventTriggerOut(execute, npcEntity, 0);
                        }
                    }
                    else
                    {
                        if (onCollectEventTriggerIn != null)
                        {
                            onCollectEventTriggerIn(execute, npcEntity, 0);
                        }
                    }
                }
            }
            else
            {
                // Without a config ID, the fixed position and range from the collect parameters
                // are used, and no NPC is passed.
                float dis = Vector3.Distance(missionPos, playerPos);
                if (dis > collectParam.range)
                {
                    if (onCollectEventTriggerOut != null)
                    {
                        onCollectEventTriggerOut(execute, null, 0);
                    }
                }
                else
                {
                    if (onCollectEventTriggerIn != null)
                    {
                        onCollectEventTriggerIn(execute, null, 0);
                    }
                }
            }
        }
        else
        {
            RuleCfg exeCfg = execute.m_exeElement;
            if (exeCfg == null)
                return;
            Vector3 missionPos = Vector3.zero;
            NpcEntity npcEntity = null;
            string nodeName = exeCfg.NodeName;
            // The op_spring_npc prefix is tested before op_spring because it also starts with
            // op_spring. The NPC branch does not check the host type, while the fixed-position
            // branch requires a player host.
            if (nodeName.StartsWith("op_spring_npc"))
            {
                int configID = GameConvert.IntConvert(exeCfg.GetProp("config"));
                npcEntity = EntityManager.FindEntityByConfigID<NpcEntity>(configID);
                if (npcEntity == null)
                    return;
                missionPos = npcEntity.Position;
            }
            else if (nodeName.StartsWith("op_spring") && execute.m_missionEvent.GetHostType().Equals(EVENT_HOST_TYPE.EVENT_HOST_PLAYER))
            {
                float x = GameConvert.FloatConvert(exeCfg.GetProp("x"));
                float y = GameConvert.FloatConvert(exeCfg.GetProp("y"));
                float z = GameConvert.FloatConvert(exeCfg.GetProp("z"));
                missionPos = new Vector3(x, y, z);
            }
            else
            {
                return;
            }
            float triggerRange = GameConvert.FloatConvert(exeCfg.GetProp("range"));
            float dis = Vector3.Distance(m_playerEntity.Position, missionPos);
            // Only 90% of the configured range is used. For example, a range of 10 fires within 9.
            // Leaving that radius clears the stay entry so the execute can fire again.
            if (dis > triggerRange * 0.9f)
            {
                m_triggerStayMissionList.Remove(execute);
                return;
            }
            else
            {
                // Already fired for this stay, so it does not fire again.
                if (m_triggerStayMissionList.Contains(execute))
                    return;
            }

            // Dialog nodes go to local listeners. For op_spring_dialog the NPC is null.
            if (nodeName.Equals("op_spring_dialog") || nodeName.Equals("op_spring_npc_dialog"))
            {
                if (onDialogEventRaised != null)
                {
                    onDialogEventRaised(execute, npcEntity, 0);
                }
            }
            else if (nodeName.StartsWith("op_spring_npc"))
            {
                // The server receives the rule ID, exe ID and the NPC's net object ID.
                NetworkManager.SendCustom(
                    CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_EVENT_RAISE,
                    execute.m_missionEvent.m_ruleID,
                    execute.m_exeID,
                    npcEntity.NetObject.ID
                    );
            }
            else if (nodeName.StartsWith("op_spring"))
            {
                // A fixed-position spring sends only the rule and exe IDs.
                NetworkManager.SendCustom(
                    CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_EVENT_RAISE,
                    execute.m_missionEvent.m_ruleID,
                    execute.m_exeID
                    );
            }
            else
            {
                return;
            }

            // Marked as inside whether or not a dialog listener was present, so it stays silent
            // until the player leaves.
            m_triggerStayMissionList.Add(execute);
        }
    }

    #endregion 监听处理
}
