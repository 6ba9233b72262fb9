/*
 * Common base type for conditions; it adds no behaviour to SmartBase.
 */
using UnityEngine;
using XLua;


[Hotfix]
public class SmartConditionBase : SmartBase
{
    public SmartConditionBase()
    {
    }
}
