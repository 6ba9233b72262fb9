/// <summary>
/// An item granted by an activity: for which job (jobChoose), its config ID and count.
/// </summary>
public class ItemInfo
{
    public int jobChoose;
    public int configid;
    public int number;
}
