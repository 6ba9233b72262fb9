/*
 * Tracks one rule-driven mission event and the execute steps under it. Setting the rule ID loads
 * the rule config and reads the event types from it. Each MissionExecute created here looks up its
 * own config node in that loaded rule, so the rule must be set before executes are added. Executes
 * are kept unique by execute ID. Completing one removes it and reports whether the rest are done,
 * and their texts are joined for display. Subclasses supply the progress value.
 */
using System.Collections.Generic;
using System.Text;

public abstract class MissionEvent
{
    protected int _m_ruleID;
    protected EVENT_TYPE m_eventType;
    protected EVENT_TYPE_SHOW m_eventTypeShow;
    public RuleCfg m_ruleElement;
    public List<MissionExecute> m_missionExecutes;

    public MissionEvent(int ruleID, int exeID, int cmdID, int restCount)
    {
        // This must run before AddExecute, because the new execute finds its config node in
        // m_ruleElement, which this assignment loads.
        m_ruleID = ruleID;
        m_missionExecutes = new List<MissionExecute>();
        AddExecute(exeID, cmdID, restCount);
    }

    public int m_ruleID
    {
        get
        {
            return _m_ruleID;
        }
        set
        {
            _m_ruleID = value;
            m_ruleElement = ConfigManager.Get<RuleConfigCfgLoader>().GetRuleCfgByID(_m_ruleID);
            // When no rule is found, m_ruleElement is null and both event types keep their earlier
            // values.
            if (m_ruleElement != null)
            {
                m_eventType = (EVENT_TYPE)GameConvert.IntConvert(m_ruleElement.GetProp("EventType"));
                string eventTypeShow = m_ruleElement.GetProp("EventTypeShow");
                // An empty EventTypeShow prop leaves the previous show type unchanged instead of
                // resetting it.
                if (!string.IsNullOrEmpty(eventTypeShow))
                {
                    m_eventTypeShow = (EVENT_TYPE_SHOW)GameConvert.IntConvert(eventTypeShow);
                }

            }
        }
    }

    public EVENT_TYPE EventType
    {
        get
        {
            return m_eventType;
        }
    }

    
    public EVENT_TYPE_SHOW EventTypeShow
    {
        get
        {
            return m_eventTypeShow;
        }
    }
    /// <summary>
    /// 获取当前任务的主机类型，用于区分是哪一个角色触发的事件，客户端只显示本地角色触发的宿主实件
    /// </summary>
    /// <returns></returns>
    public EVENT_HOST_TYPE GetHostType()
    {
        string prop = m_ruleElement.GetProp("HostType");
        int type = GameConvert.IntConvert(prop);
        return (EVENT_HOST_TYPE)type;
    }

    /// <summary>
    /// 根据规则ID获取规则的显示文本,剩余多少个ID+当前进度+总进度
    /// </summary>
    /// <returns></returns>
    public string GetRuleText()
    {
        string text = string.Empty;
        if (m_ruleElement != null)
        {
            text = m_ruleElement.GetProp("Text");
            if (!string.IsNullOrEmpty(text))
            {
                // The Text prop is a language-pack key, and the localized string replaces it.
                text = ConfigManager.Get<LanguagePackLoader>().GetConfig(text);
            }
        }
        return text;
    }

    public void AddExecute(MissionExecute missionExecute)
    {
        if (m_missionExecutes == null)
        {
            m_missionExecutes = new List<MissionExecute>();
        }

        // Duplicates by execute ID are ignored, so the first execute added for an ID is the one
        // kept.
        if (FindExecute(missionExecute.m_exeID) != null)
        {
            return;
        }

        m_missionExecutes.Add(missionExecute);
    }

    public void AddExecute(int exeID, int cmdID, int restCount)
    {
        if (m_missionExecutes == null)
        {
            m_missionExecutes = new List<MissionExecute>();
        }

        // Creation is skipped when an execute with this ID already exists.
        if (FindExecute(exeID) != null)
        {
            return;
        }

        MissionExecute missionExecute = new MissionExecute(exeID, cmdID, restCount, this);
        m_missionExecutes.Add(missionExecute);
    }

    /// <summary>
    /// 移除对应exeId的任务
    /// </summary>
    /// <param name="exeID"></param>
    public bool RemoveExecute(int exeID)
    {
        if (m_missionExecutes == null)
        {
            return false;
        }

        for (int ii = 0; ii < m_missionExecutes.Count; ii++)
        {
            MissionExecute missionExecute = m_missionExecutes[ii];
            if (missionExecute.m_exeID.Equals(exeID))
            {
                // Completing the execute first fires its completion callbacks, and only then does
                // it leave the list.
                missionExecute.MissionComplete();
                m_missionExecutes.Remove(missionExecute);//移除执行的任务

                //检测是否是多步骤任务，若是检测是否还有剩下的任务。
                for (int jj = 0; jj < m_missionExecutes.Count; jj++)
                {
                    // Any unfinished remaining execute makes the result false. With executes A and
                    // B, removing A while B is unfinished returns false. Removing the last one
                    // returns true, because no executes remain.
                    if (!m_missionExecutes[jj].isComplete)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        // An ID that is not in the list returns false and changes nothing.
        return false;
    }

    public MissionExecute FindExecute(int exeID)
    {
        if (m_missionExecutes == null)
        {
            return null;
        }

        for (int ii = 0; ii < m_missionExecutes.Count; ii++)
        {
            MissionExecute missionExecute = m_missionExecutes[ii];
            if (missionExecute.m_exeID.Equals(exeID))
            {
                return missionExecute;
            }
        }

        return null;
    }

    /// <summary>
    /// 任务完成了清空此事件，并通知到所有的子任务
    /// </summary>
    public void MissionComplete()
    {
        for (int ii = 0; ii < m_missionExecutes.Count; ii++)
        {
            MissionExecute missionExecute = m_missionExecutes[ii];
            missionExecute.MissionComplete();
        }
        // Callbacks run for every execute before the list is emptied.
        m_missionExecutes.Clear();
    }

    /// <summary>
    /// 获取事件描述
    /// </summary>
    /// <returns></returns>
    public string GetExeText()
    {
        if (m_missionExecutes == null ||
            m_missionExecutes.Count == 0)
        {
            return string.Empty;
        }

        StringBuilder sb = new StringBuilder();
        // The loop walks from the newest execute back to the oldest, so texts "a", empty and "c"
        // in list order produce "c;a", with empty texts skipped.
        for (int ii = m_missionExecutes.Count - 1; ii >= 0; ii--)
        {
            MissionExecute missionExecute = m_missionExecutes[ii];
            string text = missionExecute.GetExeText();
            if (string.IsNullOrEmpty(text))
            {
                continue;
            }
            sb.Append(text).Append(';');
        }
        if (sb.Length == 0)
        {
            return string.Empty;
        }

        // This drops the trailing separator that the loop leaves.
        sb.Remove(sb.Length - 1, 1);
        return sb.ToString();
    }

    /// <summary>
    /// Each subclass returns the event's progress value.
    /// </summary>
    public abstract float GetEventSchedule();
}
