/*
 * Passes while either input axis reports a non-zero value. With inverse set, it passes only while
 * both axes read exactly zero.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartConditionJoyStick : SmartConditionBase
{
    bool isInverse;
    public SmartConditionJoyStick()
    {
    }
	
    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }
		
		// A missing or empty attribute leaves isInverse false.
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

        float horizontal = InputManager.GetAxis(InputManager.horizontalAxisName);
        float vertical = InputManager.GetAxis(InputManager.verticalAxisName);

        // The comparison with 0 is exact, so any tiny deflection on either axis counts as input.
        bool currValue = horizontal != 0 || vertical != 0;

        if(isInverse)
        {
            return !currValue;
        }

        return currValue;
    }
}
