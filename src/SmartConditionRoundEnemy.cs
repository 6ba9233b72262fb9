using System.Xml;
using UnityEngine;
/// <summary>
/// Passes when RuleUtils.GetNearestEnemy finds any enemy for the owner.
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

        // A missing, zero or negative "round" falls back to 10.
        roundNumber = GameConvert.FloatConvert(element.GetAttribute("round"));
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
        if (target == null)
        {
            return false;
        }

        return true;
    }
}
