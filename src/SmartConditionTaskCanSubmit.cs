/*
 * Condition node limited to the main player. It scans the TaskAccepted record of the owner's
 * NetObject and succeeds when a row holds the configured task_id in the TASK_ALLOW_SUBMIT state.
 */
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// 任务交付条件
/// </summary>
[XLua.Hotfix]
public class SmartConditionTaskCanSubmit : SmartConditionBase
{
    int taskID;
    public SmartConditionTaskCanSubmit()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        taskID = GameConvert.IntConvert(element.GetAttribute("task_id"));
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

        NetObject netObject = owner.NetObject;
        // Any owner other than the main player fails, whatever its tasks.
        if (!NetObjectUtil.IsMainPlayer(netObject))
        {
            return false;
        }

        // An empty record fails. The values list is reused through ref for every row.
        int rowNum = netObject.GetRecordRowNum("TaskAccepted");
        List<object> values = new List<object>();
        for (int i = 0; i < rowNum; ++i)
        {
            if (!netObject.GetRecordRow("TaskAccepted", i, ref values))
            {
                continue;
            }

            // Column positions come from TASKACCEPTEDTYPE. A row with the right id but a different
            // state does not stop the scan.
            int rowTaskID = GameConvert.IntConvert(values[(int)TASKACCEPTEDTYPE.TASKID]);
            int rowState = GameConvert.IntConvert(values[(int)TASKACCEPTEDTYPE.ISCOMPLETE]);
            if (taskID == rowTaskID && rowState == (int)TASKCOMPLETE.TASK_ALLOW_SUBMIT)
            {
                return true;
            }
        }
        return false;
    }
}
