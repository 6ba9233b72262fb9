/*
 * Passes when the main player's TaskAccepted record contains a row whose task-ID column equals
 * task_id. Rows are read one at a time into a reused list, and unreadable rows are skipped. A
 * missing owner or an owner that is not the main player fails. An empty record, or no matching
 * row, makes the condition false.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using XLua;



[Hotfix]
public class SmartConditionAcceptTask : SmartConditionBase
{
    int taskID;
    public SmartConditionAcceptTask()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        // A missing attribute gives 0, which matches only a row whose task ID also converts to 0.
        taskID = GameConvert.IntConvert(element.GetAttribute("task_id"), 0);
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

        int rowCount = netObj.GetRecordRowNum("TaskAccepted");
        List<object> objList = new List<object>();
        for(int i = 0; i < rowCount; ++i)
        {
            if(!netObj.GetRecordRow("TaskAccepted", i, ref objList))
            {
                continue;
            }

            int rowTaskID = GameConvert.IntConvert(objList[(int)TASKACCEPTEDTYPE.TASKID], 0);
            if(taskID == rowTaskID)
            {
                return true;
            }
        }

        return false;
    }
}
