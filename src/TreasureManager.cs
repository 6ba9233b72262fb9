/// <summary>
/// Treasure hunting; created at start-up with the other managers.
/// </summary>
public class TreasureManager : MonoBehaviourSingleton<TreasureManager>
{
}
