using System.Collections.Generic;

/// <summary>
/// The player's input. IsMoveByClickScreen is set while the main player walks to a point
/// clicked on the screen; an automatic move clears it. The virtual axes (the joystick's
/// horizontal and vertical, the zoom, the touch drag) hold what the touch controls last set, 0 when
/// untouched. Nothing here reads the virtual buttons (the screen touch, the click).
/// </summary>
public class InputManager : MonoBehaviourSingleton<InputManager>
{
    public static bool IsMoveByClickScreen;
    public static string horizontalAxisName = "Horizontal";
    public static string verticalAxisName = "Vertical";
    public static string zoomAxisName = "Zoom";
    public static string touchXAxisName = "TouchX";
    public static string touchYAxisName = "TouchY";
    public static string touchScreenName = "TouchScreen";
    public static string clickButtonName = "Click";

    /// <summary>Where the screen was last touched (UITouchInput), in screen pixels.</summary>
    public static UnityEngine.Vector2 lastScreenTouchPosition;

    private static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

    public static float GetAxis(string name)
    {
        float value;
        return name != null && s_axes.TryGetValue(name, out value) ? value : 0f;
    }

    public static void UpdateAxis(string name, float value)
    {
        s_axes[name] = value;
    }

    public static void Pressed(string name)
    {
    }

    public static void Released(string name)
    {
    }
}
