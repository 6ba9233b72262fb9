/*
 * Distance check around the owner. OnLoad reads a radius, and OnExecute measures the distance to
 * the entity that RuleUtils returns.
 */
using System.Xml;
using UnityEngine;
/// <summary>
/// Passes when the owner's nearest enemy (RuleUtils.GetNearestEnemy) is within "round".
/// </summary>
[XLua.Hotfix]
public class SmartConditionRoundEnemy : SmartConditionBase
{
    private float roundNumber = 10f;
    public SmartConditionRoundEnemy()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        roundNumber = GameConvert.FloatConvert(element.GetAttribute("round"));
        // A zero, negative or unparsed radius falls back to 10. For example, round="-3" gives 10.
        if (roundNumber <= 0)
        {
            roundNumber = 10f;
        }

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        BaseEntity owner = args.Owner;
        if (owner == null)
        {
            return false;
        }

        BaseEntity target = RuleUtils.GetNearestEnemy(owner);
        // A distance exactly equal to the radius still passes; only a greater distance fails.
        if (target == null || RuleUtils.GetEntityDistance(owner, target) > roundNumber)
        {
            return false;
        }

        return true;
    }
}
