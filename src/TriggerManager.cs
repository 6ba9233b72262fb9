using System.Collections.Generic;

/// <summary>
/// The scene's simple triggers, one per trigger entity ID, built from the rows of the scene's
/// scene_simple_rec record (see RuleProtocolProcessor.UpdateSceneSimpleTrigger). Each keeps its
/// rule, its execute node and a copy of its record row.
/// </summary>
public class TriggerManager : MonoBehaviourSingleton<TriggerManager>
{
    public class Trigger
    {
        public long EntityID;
        public RuleCfg Rule;
        public RuleCfg Execute;
        public List<object> Row;
    }

    static Dictionary<long, Trigger> s_triggers = new Dictionary<long, Trigger>();

    /// <summary>
    /// A new list each call, so callers may change it.
    /// </summary>
    public static List<long> GetAllEntityKeyList()
    {
        return new List<long>(s_triggers.Keys);
    }

    public static bool HasTrigger(long entityID)
    {
        return s_triggers.ContainsKey(entityID);
    }

    /// <summary>
    /// Column 0 of the row is the trigger entity ID; a trigger already there is replaced.
    /// </summary>
    public static void CreateTrigger(RuleCfg rule, RuleCfg execute, List<object> recordRow)
    {
        if (rule == null || execute == null || recordRow == null || recordRow.Count == 0)
        {
            return;
        }
        Trigger trigger = new Trigger();
        trigger.EntityID = GameConvert.LongConvert(recordRow[0], 0L);
        trigger.Rule = rule;
        trigger.Execute = execute;
        trigger.Row = new List<object>(recordRow);
        s_triggers[trigger.EntityID] = trigger;
    }

    public static void RemoveTrigger(long entityID)
    {
        s_triggers.Remove(entityID);
    }
}
