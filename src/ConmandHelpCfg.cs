/// <summary>
/// Help text row, looked up by panel name plus button name.
/// </summary>
public class ConmandHelpCfg
{
    public int ID;
    public string PanelName;
    public string ButtonName;
    public string HelpText;
}
