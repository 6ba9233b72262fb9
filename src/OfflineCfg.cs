/// <summary>
/// An idle-play (offline) event the player can get push notices for.
/// </summary>
public class OfflineCfg
{
    public int ID;
    public string OfflineName;
}
