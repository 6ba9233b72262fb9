/*
 * Represents one execute step of a mission event and resolves its config node from the parent
 * event's rule whenever its ID is set. The ID setter clears and then rebuilds the derived data:
 * the config node, a take-event or gather parameter object chosen by node name, and the needed
 * count. Display text combines localized config text with progress computed as needed minus
 * remaining. Completion marks the step done, zeroes the remaining count and fires the registered
 * callbacks once.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionExecute
{
    private int _m_exeID;
    public int m_cmdID;
    public int m_restCount;//当前剩余数量
    /// <summary>
    /// This is filled from the node's count prop when the ID is set, and is -1 when that prop is
    /// empty.
    /// </summary>
    public int m_needCount;//总需求量
    /// <summary>
    /// MissionComplete sets this, and MissionEvent.RemoveExecute reads it to decide whether all
    /// steps are done.
    /// </summary>
    public bool isComplete; // 标记数值
    public MissionEvent m_missionEvent;
    public RuleCfg m_exeElement;
    /// <summary>
    /// This holds a value only when the node is a gather node, and IsCollectEvent reports whether
    /// it does.
    /// </summary>
    CollectEventParam m_collectEventParam;
    TakeEventParam m_takeEventParam;
    MissionCompletedDelegate m_missionCompletedCallback;

    public MissionExecute(int exeID, int cmdID, int restCount, MissionEvent missionEvent)
    {
        // The parent must be assigned before m_exeID, because the ID setter reads the parent's
        // rule config.
        m_missionEvent = missionEvent;
        m_exeID = exeID;
        m_cmdID = cmdID;
        m_restCount = restCount;
    }
    public int m_exeID
    {
        get
        {
            return _m_exeID;
        }
        set
        {
            _m_exeID = value;
            // Clearing first ensures that values from a previous ID never survive a lookup that
            // fails.
            m_exeElement = null;
            m_takeEventParam = null;
            m_collectEventParam = null;
            if (m_missionEvent.m_ruleElement != null)
            {
                m_exeElement = m_missionEvent.m_ruleElement.RecursiveFindChildByExecute(_m_exeID);
            }

            // Without a node the setter returns early, so m_needCount keeps its earlier value.
            if (m_exeElement == null)
            {
                return;
            }

            //根据节点类型设置对应属性值
            if (m_exeElement.NodeName.Equals("op_take_event"))
            {
                string ruleId = m_exeElement.GetProp("rule_id");
                // A take node without rule_id gets no parameter, so IsTakeJoinEvent returns false
                // for it.
                if (!string.IsNullOrEmpty(ruleId))
                { 
                    m_takeEventParam = new TakeEventParam();
                    m_takeEventParam.ruleID = GameConvert.IntConvert(ruleId);
                }
            }

            // 设置NPC采集采集参数
            if (m_exeElement.NodeName.Equals("op_spring_npc_gather") ||
                m_exeElement.NodeName.Equals("op_spring_gather"))
            {
                m_collectEventParam = new CollectEventParam();

                string objectId = m_exeElement.GetProp("config");
                // A config ID takes precedence, and the x, y, z position is read only when config
                // is empty.
                if (!string.IsNullOrEmpty(objectId))
                {
                    m_collectEventParam.configID = GameConvert.IntConvert(objectId);
                }
                else
                {
                    string x = m_exeElement.GetProp("x");
                    string y = m_exeElement.GetProp("y");
                    string z = m_exeElement.GetProp("z");
                    m_collectEventParam.position = new Vector3(GameConvert.FloatConvert(x), GameConvert.FloatConvert(y), GameConvert.FloatConvert(z));
                }

                m_collectEventParam.range = GameConvert.FloatConvert(m_exeElement.GetProp("range"));
                m_collectEventParam.time = GameConvert.IntConvert(m_exeElement.GetProp("time"));
                m_collectEventParam.count = GameConvert.IntConvert(m_exeElement.GetProp("count"));
                m_collectEventParam.autoGather = GameConvert.BoolConvert(m_exeElement.GetProp("auto_gather"));
            }

            m_needCount = GetNeedCount();
        }
    }

    public bool IsCollectEvent(out CollectEventParam collectEventParam)
    {
        collectEventParam = m_collectEventParam;

        // This returns true exactly when the current node built gather parameters.
        return !(m_collectEventParam == null);
    }

    public bool IsTakeJoinEvent(out TakeEventParam takeEventParam)
    {
        takeEventParam = m_takeEventParam;

        return !(m_takeEventParam == null);
    }

    /// <summary>
    /// 根据当前的命令解析出对应的合成文本
    /// </summary>
    /// <returns></returns>
    public string GetExeText()
    {
        string text = string.Empty;
        if (m_exeElement != null)
        {
            List<RuleCfg> ruleCfgList = m_exeElement.RecursiveFindChildByExecute("exe_text");
            if (ruleCfgList == null ||
                ruleCfgList.Count == 0)
            {
                return string.Empty;
            }

            // Only the first exe_text child is used.
            RuleCfg ruleCfg = ruleCfgList[0];
            if (ruleCfg != null)
            {
                string releCfgText = ruleCfg.GetProp("text");
                if (!string.IsNullOrEmpty(releCfgText))
                {
                    releCfgText = ConfigManager.Get<LanguagePackLoader>().GetConfig(releCfgText);

                    // The command ID picks which arguments fill the localized template.
                    switch ((COMMAND_CODE)m_cmdID)
                    {
                        case COMMAND_CODE.COMMAND_KILL_TARGET:
                        case COMMAND_CODE.COMMAND_BE_KILL:
                        {
                            string objId = GetConfigID();
                            // The config ID also serves as a language-pack key for the target's
                            // display name.
                            string killTargetName = ConfigManager.Get<LanguagePackLoader>().GetConfig(objId);
                            // Progress done is needed minus remaining, so with m_needCount 10 and
                            // m_restCount 3 the arguments are the target name, "7" and "10".
                            text = GameItemUtil.FormatStringByLanguage(releCfgText, killTargetName,
                                (m_needCount - m_restCount).ToString(), m_needCount.ToString());
                        }
                            break;
                        case COMMAND_CODE.COMMAND_TAKE_EVENT:
                            // Take-event text is shown without progress.
                            text = releCfgText;
                            break;
                        case COMMAND_CODE.COMMAND_ON_SPRING:
                        default:
                            text = GameItemUtil.FormatStringByLanguage(releCfgText, (m_needCount - m_restCount).ToString(), m_needCount.ToString());
                            break;
                    }
                }
            }
        }

        // The result is empty when there is no node, no exe_text child or no text.
        return text;
    }

    /// <summary>
    /// 获取当前节点下的config_id 用作对象类型的任务使用
    /// </summary>
    /// <returns></returns>
    string GetConfigID()
    {
        string configID = string.Empty;
        if (m_exeElement == null)
        {
            return configID;
        }

        // Object listeners hold the config ID on their first condi_is_config child, and class
        // listeners hold it on the node itself. Other nodes give an empty string.
        switch (m_exeElement.NodeName)
        {
            case "op_object_listener":
                List<RuleCfg> configList = m_exeElement.RecursiveFindChildByExecute("condi_is_config");
                RuleCfg ruleCfg = (configList != null && configList.Count > 0) ? configList[0] : null;
                if (ruleCfg != null)
                {
                    configID = ruleCfg.GetProp("config");
                }
                break;
            case "op_class_listener":
                configID = m_exeElement.GetProp("config");
                break;
            default:
                break;
        }

        return configID;
    }

    /// <summary>
    /// 获取需要的数量
    /// </summary>
    /// <returns></returns>
    int GetNeedCount()
    {
        if (m_exeElement == null)
        {
            return -1;
        }

        string cnt = m_exeElement.GetProp("count");
        if (string.IsNullOrEmpty(cnt))
        {
            // A missing or empty count prop gives -1.
            return -1;
        }

        return GameConvert.IntConvert(cnt);
    }

    public void RegistMissionCompletedCallback(MissionCompletedDelegate callback)
    {
        // Registering the same delegate twice makes it run twice on completion.
        m_missionCompletedCallback += callback;
    }

    public void UnRegistMissionCompletedCallback(MissionCompletedDelegate callback)
    {
        if (m_missionCompletedCallback == null)
        {
            return;
        }

        m_missionCompletedCallback -= callback;
    }

    /// <summary>
    /// 将任务标记为已完成
    /// </summary>
    public void MissionComplete()
    {
        isComplete = true;
        m_restCount = 0;
        if (m_missionCompletedCallback != null)
        {
            m_missionCompletedCallback(this);
            // Subtracting the delegate from itself leaves it null, so each registration fires at
            // most once.
            m_missionCompletedCallback -= m_missionCompletedCallback;
        }
    }

    public delegate void MissionCompletedDelegate(MissionExecute missionExecute);
}

/// <summary>
/// Holds gather parameters: either configID or position is filled, along with range, time, count
/// and the auto-gather flag read from the node.
/// </summary>
public class CollectEventParam
{
    public Vector3 position;
    public int configID;
    public float range;
    public int time;
    public int count;
    public bool autoGather;
}

/// <summary>
/// Holds the rule ID that a take-event node points to.
/// </summary>
public class TakeEventParam
{
    public int ruleID;
}
