/// <summary>
/// How often the player's VIP level allows one ActionType; 0 means not at all.
/// </summary>
public class VipLimitRec
{
    public int TotalCount;
}
