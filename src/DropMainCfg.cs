/// <summary>
/// Drop table row that links a drop ID to one drop list through ListID.
/// </summary>
public class DropMainCfg
{
    public int ID;
    public int ListID;
    public double ListProp;
}
