/// <summary>
/// An activity's sub type; numbers are cast to it.
/// </summary>
public enum NewSubActivityType
{
    NewActivityType_None = 0,
}
