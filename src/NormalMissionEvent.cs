/*
 * A plain mission event that tracks no progress, so its schedule is always -1.
 */
using UnityEngine;

public class NormalMissionEvent : MissionEvent
{
    public NormalMissionEvent(int ruleID, int exeID, int cmdID, int restCount)
        : base(ruleID, exeID, cmdID, restCount)
    {}

    public override float GetEventSchedule()
    {
        return -1f;
    }
}
