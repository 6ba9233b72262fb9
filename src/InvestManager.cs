/// <summary>
/// The investment plans; created at start-up with the other managers.
/// </summary>
public class InvestManager : MonoBehaviourSingleton<InvestManager>
{
}
