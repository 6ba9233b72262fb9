/// <summary>
/// Raises the scene's trigger events; created at start-up with the other managers.
/// </summary>
public class TriggerRaiseManager : MonoBehaviourSingleton<TriggerRaiseManager>
{
}
