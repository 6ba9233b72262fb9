/// <summary>
/// Kind of a server system message (slot 0 of SERVER_CUSTOMMSG_SYSINFO).
/// </summary>
public enum SysMsgType
{
    /// <summary>A short tip in the tip slots.</summary>
    SYS_MSG_TYPE_TIP = 0,
    /// <summary>A text for the scrolling broadcast banner.</summary>
    SYS_MSG_TYPE_BROADCAST = 1,
}
