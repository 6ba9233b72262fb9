/// <summary>
/// Mission event whose progress is the stored current schedule divided by the rule's TotalSchedule
/// prop, so a schedule of 3 out of 4 gives 0.75.
/// </summary>
public class PushMissionEvent : MissionEvent
{
    public int m_curSchedule;
    public PushMissionEvent(int ruleID, int exeID, int cmdID, int restCount, int curSchedule) : base(ruleID, exeID, cmdID, restCount)
    {
        m_curSchedule = curSchedule;
    }

    public override float GetEventSchedule()
    {
        string schedule = m_ruleElement.GetProp("TotalSchedule");    
        int totalSchedule = GameConvert.IntConvert(schedule);
    
        return (float)m_curSchedule / (float)totalSchedule;
    }

}
