/// <summary>
/// The offline (hang-up) experience report of SERVER_CUSTOMMSG_OFFLINE_GET_EXP. A struct, so the
/// holder's field is usable without being created first.
/// </summary>
public struct OfflineExp
{
    public bool isValid;
    public string bekillName;       // who killed the player while offline
    public long getExp;
    public int passTime;
    public long GoldCoinValue;
    public long sliverCoinValue;
    public long beginTime;
}
