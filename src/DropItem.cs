/// <summary>
/// One dropped or rewarded item: its config ID (a negative ID names a currency) and count.
/// </summary>
public class DropItem
{
    public int ItemID;
    public int Count;
}
