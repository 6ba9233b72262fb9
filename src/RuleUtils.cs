using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Helpers shared by the rule code and the entities: rule node class names, instance (clone) rule
/// properties, and who is an enemy or a friend of whom.
/// </summary>
public static class RuleUtils
{
    /// <summary>
    /// The RuleCfg subclass name for a rule XML node, by the same scheme as SmartUtils:
    /// "flow_rush" gives "FlowRush". Names that match no class make a plain RuleCfg.
    /// </summary>
    public static string GetRuleClientName(string nodeName)
    {
        if (string.IsNullOrEmpty(nodeName))
        {
            return string.Empty;
        }
        string[] parts = nodeName.Split('_');
        string name = string.Empty;
        for (int i = 0; i < parts.Length; ++i)
        {
            name += Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(parts[i]);
        }
        return name;
    }

    /// <summary>
    /// The cutscene an instance rule plays on entry ("CutScenes"), empty for none.
    /// </summary>
    public static string GetCutScenes(RuleCfg rule)
    {
        return rule == null ? string.Empty : rule.GetProp("CutScenes");
    }

    /// <summary>
    /// Splits an instance text's scene property token into the property and an optional operator
    /// and operand: "Temp1+1" gives "Temp1", "+", "1"; "Difficulty" gives "Difficulty", "", "".
    /// </summary>
    public static void FormatCloneCommonSceneProperty(string expr, out string prop, out string op, out string operand)
    {
        prop = expr ?? string.Empty;
        op = string.Empty;
        operand = string.Empty;
        int index = prop.IndexOfAny(new[] { '+', '-', '*', '/' });
        if (index < 0)
        {
            return;
        }
        op = prop.Substring(index, 1);
        operand = prop.Substring(index + 1);
        prop = prop.Substring(0, index);
    }

    /// <summary>
    /// Whether the instance rule wants the clone info shown ("NeedCloneInfo" 1).
    /// </summary>
    public static bool CheckNeedCloneInfo(RuleCfg rule)
    {
        return rule != null && GameConvert.IntConvert(rule.GetProp("NeedCloneInfo"), 0) == 1;
    }

    /// <summary>
    /// True in a player-versus-player instance, where the player is not walked to a boss.
    /// </summary>
    public static bool IsBattleScene()
    {
        NetObject scene = NetObjectManager.Scene;
        if (scene == null)
        {
            return false;
        }
        RuleConfigCfgLoader loader = ConfigManager.Get<RuleConfigCfgLoader>();
        RuleCfg rule = loader == null ? null : loader.GetRuleCfgByID(scene.GetProperty<int>("EventID", 0));
        if (rule == null)
        {
            return false;
        }
        EventDefine type = (EventDefine)GameConvert.IntConvert(rule.GetProp("EventDefine"), 0);
        return type == EventDefine.SheiYuPVP || type == EventDefine.PVP_ARENA;
    }

    /// <summary>
    /// One of the instance rule's "ClonePos" entries, "x,y,z[,npcConfigID];...", chosen at random.
    /// Vector3.zero and 0 when the rule has none.
    /// </summary>
    public static Vector3 GetRandomClonePos(RuleCfg rule, out int npcConfigID)
    {
        npcConfigID = 0;
        string text = rule == null ? string.Empty : rule.GetProp("ClonePos");
        if (string.IsNullOrEmpty(text))
        {
            return Vector3.zero;
        }
        string[] entries = text.Split(';');
        string[] values = entries[Random.Range(0, entries.Length)].Split(',');
        if (values.Length < 3)
        {
            return Vector3.zero;
        }
        if (values.Length > 3)
        {
            npcConfigID = GameConvert.IntConvert(values[3], 0);
        }
        return new Vector3(GameConvert.FloatConvert(values[0], 0f), GameConvert.FloatConvert(values[1], 0f), GameConvert.FloatConvert(values[2], 0f));
    }

    /// <summary>
    /// The skill's extra use conditions: it must be a known skill of a living owner.
    /// </summary>
    public static bool CheckSkillExpand(int skillID, BaseEntity owner)
    {
        if (owner == null || owner.NetObject == null || IsDead(owner))
        {
            return false;
        }
        return ConfigManager.Get<SkillMainCfgLoader>().GetValue(skillID) != null;
    }

    public static bool IsPlayer(BaseEntity entity)
    {
        return entity is PlayerEntity;
    }

    public static bool IsNpc(BaseEntity entity)
    {
        return entity is NpcEntity;
    }

    /// <summary>
    /// A living, attackable entity of another camp; a player in the main player's team is never an
    /// enemy of the main player. Null on either side gives false.
    /// </summary>
    public static bool IsEnemy(BaseEntity self, BaseEntity other)
    {
        if (self == null || other == null || self == other || self.NetObject == null || other.NetObject == null)
        {
            return false;
        }
        if (IsDead(other) || other.NetObject.GetProperty<byte>("CantBeAttack", 0) > 0)
        {
            return false;
        }
        if (other is PlayerEntity && EntityManager.IsMainPlayer(self) && EntityManager.IsTeamWithMainPlayer((PlayerEntity)other))
        {
            return false;
        }
        return self.NetObject.GetProperty<int>("Camp", 0) != other.NetObject.GetProperty<int>("Camp", 0);
    }

    /// <summary>
    /// EntityManager.CollectEntities callback: collects the enemies of self.
    /// </summary>
    public static bool CollectEnemyEntitiesCallback(BaseEntity self, BaseEntity other)
    {
        return IsEnemy(self, other);
    }

    /// <summary>
    /// The entity itself, or a living one of the same camp.
    /// </summary>
    public static bool IsFriend(BaseEntity self, BaseEntity other)
    {
        if (self == null || other == null || self.NetObject == null || other.NetObject == null)
        {
            return false;
        }
        if (self == other)
        {
            return true;
        }
        return !IsDead(other) && self.NetObject.GetProperty<int>("Camp", 0) == other.NetObject.GetProperty<int>("Camp", 0);
    }

    public static float GetEntityDistance(BaseEntity a, BaseEntity b)
    {
        if (a == null || b == null)
        {
            return float.MaxValue;
        }
        return Vector3.Distance(a.Position, b.Position);
    }

    /// <summary>
    /// The closest enemy of owner among the server entities, null when there is none.
    /// </summary>
    public static BaseEntity GetNearestEnemy(BaseEntity owner)
    {
        List<BaseEntity> enemies = new List<BaseEntity>();
        EntityManager.CollectEntities(IsEnemy, owner, ref enemies);
        BaseEntity nearest = null;
        float nearestDistance = float.MaxValue;
        for (int i = 0; i < enemies.Count; i++)
        {
            float distance = GetEntityDistance(owner, enemies[i]);
            if (distance < nearestDistance)
            {
                nearest = enemies[i];
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    static bool IsDead(BaseEntity entity)
    {
        return entity.NetObject.GetProperty<byte>("Dead", 0) > 0;
    }
}
