/// <summary>
/// An activity's status; the Status column of NewActivityRec is cast to it.
/// </summary>
public enum NewActivityStatus
{
    NewActivityStatus_Init = 0,
}
