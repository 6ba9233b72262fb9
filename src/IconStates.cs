/// <summary>
/// State of an icon loader: Expired (the default, and after Destroy) lets the manager pool it;
/// Initial while it is loading or shown.
/// </summary>
public enum IconStates
{
    Expired = 0,
    Initial = 1,
}
