/// <summary>
/// Drop list row; Drop holds comma-separated item ID and count pairs.
/// </summary>
public class DropListCfg
{
    public int ID;
    public int GroupID;
    public string Drop;
}
