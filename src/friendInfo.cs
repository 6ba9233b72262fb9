/// <summary>
/// One row of friend_rec, as the friend list shows it.
/// </summary>
public class friendInfo
{
    public string friendName;
    public long friendRGuid;
    public int friendLevel;
    public int friendVipLevel;
    /// <summary>0 dropped, 1 online, other values offline.</summary>
    public int friendState;
    public long onlineTime;
    public int friendRoleKey;
    public int friendFightPower;
    public string unionName;
    public int titleID;
    public int friendProf;
    public int potrait;
    public int pubgRank;
}
