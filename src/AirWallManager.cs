/// <summary>
/// The scene's invisible walls; created at start-up with the other managers.
/// </summary>
public class AirWallManager : MonoBehaviourSingleton<AirWallManager>
{
}
