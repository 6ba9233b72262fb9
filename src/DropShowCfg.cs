/// <summary>
/// Display row holding comma-separated drop IDs and a Language string, keyed by ID.
/// </summary>
public class DropShowCfg
{
    public int ID;
    public string DropID;
    public string Language;
}
