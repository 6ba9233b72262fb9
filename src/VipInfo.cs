/// <summary>
/// The player's VIP level and limits; created at start-up with the other managers.
/// </summary>
public class VipInfo : MonoBehaviourSingleton<VipInfo>
{
}
