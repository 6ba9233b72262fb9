/// <summary>
/// Whether a UI effect draws in front of or behind the widget it is attached to.
/// </summary>
public enum SortTypeEnum
{
    FRONT,
    BACK,
}
