/// <summary>
/// The state column of an accepted task (TaskAccepted, TASKACCEPTEDTYPE.ISCOMPLETE): still running,
/// or done and ready to hand in.
/// </summary>
public enum TASKCOMPLETE
{
    TASK_ALLOW_SUBMIT = 1,
}
