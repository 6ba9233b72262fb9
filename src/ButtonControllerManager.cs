/// <summary>
/// Which HUD buttons are open; created at start-up with the other managers.
/// </summary>
public class ButtonControllerManager : MonoBehaviourSingleton<ButtonControllerManager>
{
}
