/// <summary>
/// Hides far scene objects; created at start-up with the other managers.
/// </summary>
public class CullingManager : MonoBehaviourSingleton<CullingManager>
{
}
