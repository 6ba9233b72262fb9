/// <summary>
/// An activity the player can get push notices for: its name, the days and the hours it runs.
/// </summary>
public class ActivityPushCfg
{
    public int ID;
    public string ActivityName;
    public string ActivityDateDes;
    public string ActivityTimeDes;
}
