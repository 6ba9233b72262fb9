/// <summary>
/// Columns of the player's TaskAccepted record: the task id, then its state (TASKCOMPLETE).
/// </summary>
public enum TASKACCEPTEDTYPE
{
    TASKID = 0,
    ISCOMPLETE = 1,
}
