/// <summary>
/// The player's VIP level and limits; created at start-up with the other managers.
/// </summary>
public class VipInfo : MonoBehaviourSingleton<VipInfo>
{
    /// <summary>
    /// The main player's "VipLimitRec" record: column 0 the ActionType, column 1 how often the
    /// VIP level allows it.
    /// </summary>
    public const string LimitRecordName = "VipLimitRec";

    /// <summary>
    /// The limit of one action. Never null: with no player, record or row the count is 0 (not
    /// allowed).
    /// </summary>
    public VipLimitRec GetLimitRec(ActionType type)
    {
        VipLimitRec limit = new VipLimitRec();
        NetObject player = NetObjectManager.MainPlayer;
        if (player == null)
        {
            return limit;
        }
        int rows = player.GetRecordRowNum(LimitRecordName);
        for (int i = 0; i < rows; i++)
        {
            if (GameConvert.IntConvert(player.GetRecordValue(LimitRecordName, i, 0), -1) == (int)type)
            {
                limit.TotalCount = GameConvert.IntConvert(player.GetRecordValue(LimitRecordName, i, 1));
                break;
            }
        }
        return limit;
    }
}
