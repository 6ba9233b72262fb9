/// <summary>
/// Event drop row: a drop table ID plus extra item and currency pairs.
/// </summary>
public class CommonEventDropCfg
{
    public int ID; 
    public int DropID;
    public int DropMaxCount;
    public string DropItem;
    public string DropHuoBi;
}
