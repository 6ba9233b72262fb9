/*
 * Reports whether the owner is moving, either by input or by auto-move. The result is negated when
 * the inverse attribute converts to true.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartConditionIsMove : SmartConditionBase
{
    bool isInverse;

    public SmartConditionIsMove()
    {
    }
	
    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }
		
		string inverse = element.GetAttribute("inverse");
        // A missing or empty attribute keeps the default false, so the result is not inverted.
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

        // Either manual or automatic movement counts as moving.
        bool value = args.Owner.IsMoving() || args.Owner.IsAutoMoving;
		
		if(this.isInverse)
        {
            return !value;
        }

        return value;
    }
}
