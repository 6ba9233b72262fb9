/// <summary>
/// The graphics quality levels the settings panel offers.
/// </summary>
public enum GraphicsQuality
{
    Low,
    Medium,
    High,
}
