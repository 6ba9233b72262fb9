/// <summary>
/// Name colours (GameItemUtil.SetNameColor).
/// </summary>
public enum E_COLOR_TYPE
{
    /// <summary>
    /// Values start at 1, so zero names no colour.
    /// </summary>
    E_COLOR_TYPE_ORANGE = 1,
    E_COLOR_TYPE_GOLD = 2,
    E_COLOR_TYPE_YELLOW = 3,
    E_COLOR_TYPE_GREEN = 4,
    E_COLOR_TYPE_BLUE = 5,
    E_COLOR_TYPE_PURPLE = 6,
    E_COLOR_TYPE_DEEP_BLUE = 7,
}
