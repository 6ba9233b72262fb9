/// <summary>
/// The panel layers, drawn from LOW (under) to HIGH (over). Each has its own root under the UI root.
/// </summary>
public enum UILAYER
{
    LOW,
    NORMAL,
    HIGH,
}
