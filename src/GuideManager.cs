/// <summary>
/// The new-player guide; created at start-up with the other managers.
/// </summary>
public class GuideManager : MonoBehaviourSingleton<GuideManager>
{
}
