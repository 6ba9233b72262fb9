// Stand-in for the YunVa voice SDK's login record: the player's id and name, handed to the voice
// service at login (there is no voice service here).
public class YvLoginInfo
{
    public string id;
    public string name;

    public YvLoginInfo(string id, string name)
    {
        this.id = id;
        this.name = name;
    }
}
