/*
 * Passes when the owner exists and currently has a target; it reads no attributes.
 */
using UnityEngine;
using XLua;


[Hotfix]
public class SmartConditionHasTarget : SmartConditionBase
{
    public SmartConditionHasTarget()
    {
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        BaseEntity owner = args.Owner;
        if(null == owner)
        {
            return false;
        }

        return null != owner.Target;
    }
}
