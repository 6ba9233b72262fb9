/// <summary>
/// The "become stronger" hints; created at start-up with the other managers.
/// </summary>
public class ChangeStrongManager : MonoBehaviourSingleton<ChangeStrongManager>
{
}
