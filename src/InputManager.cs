/// <summary>
/// The player's input. IsMoveByClickScreen is set while the main player walks to a point
/// clicked on the screen; an automatic move clears it.
/// </summary>
public class InputManager : MonoBehaviourSingleton<InputManager>
{
    public static bool IsMoveByClickScreen;
}
