/// <summary>
/// One row of friend_request_rec: a player asking to be friends.
/// </summary>
public class friendRquestInfo
{
    public string friendName;
    public long friendRGuid;
    public int friendLevel;
    public int friendVipLevel;
    public int friendRoleKey;
    public int friendFightPower;
    public string unionName;
    public int titleID;
    public int friendProf;
    public int friendTransfer;
    public int teamID;
    public int potrait;
    public int pubgRank;
}
