/// <summary>
/// Actions whose daily use a VIP level limits (VipInfo.GetLimitRec).
/// </summary>
public enum ActionType
{
    /// <summary>Guild tasks run by the auto-path (task line 4).</summary>
    VIP_TYPE_TASK_GUILD_AUTO,
}
