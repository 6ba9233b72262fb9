/*
 * Returns the owner's CanBreakCurrentSkill result, negated when the inverse attribute converts to
 * true. A missing or empty inverse leaves the result as it is.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartConditionIsSkill : SmartConditionBase
{
    bool isInverse;
	
	public SmartConditionIsSkill()
    {
    }
	
    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }
		
		string inverse = element.GetAttribute("inverse");
        if(!string.IsNullOrEmpty(inverse))
        {
            isInverse = GameConvert.BoolConvert(inverse);
        }

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }
		
        // Assumes an owner is present, since it is used without a null check.
        bool value = args.Owner.CanBreakCurrentSkill();
        
        if(this.isInverse)
        {
            return !value;
        }

        return value;
    }
}
