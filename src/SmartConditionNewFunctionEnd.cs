/*
 * Passes when the main player's NewFunctionRecord has a row whose column 0 equals new_func_id and
 * whose column 1 equals 1. Rows are read one at a time into a reused list, and unreadable rows are
 * skipped. A missing owner or an owner that is not the main player fails, and so does a record
 * with no match.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using XLua;


[Hotfix]
public class SmartConditionNewFunctionEnd : SmartConditionBase
{
    int newFuncID;
    public SmartConditionNewFunctionEnd()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        newFuncID = GameConvert.IntConvert(element.GetAttribute("new_func_id"), 0);
        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        BaseEntity entity = args.Owner;
        if(null == entity)
        {
            return false;
        }

        NetObject netObj = entity.NetObject;
        if(!NetObjectUtil.IsMainPlayer(netObj))
        {
            return false;
        }

        int rowCount = netObj.GetRecordRowNum("NewFunctionRecord");
        List<object> objList = new List<object>();
        for(int i = 0; i < rowCount; ++i)
        {
            if(!netObj.GetRecordRow("NewFunctionRecord", i, ref objList))
            {
                continue;
            }

            int funcID = GameConvert.IntConvert(objList[0], 0);
            int type = GameConvert.IntConvert(objList[1], 0);

            // Both values must match in the same row; a row with the right ID but another type
            // value does not count.
            if(funcID == newFuncID && type == 1)
            {
                return true;
            }
        }
        return false;
    }
}
