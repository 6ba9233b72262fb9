/// <summary>
/// A currency: the player property that holds its amount, and its icon.
/// </summary>
public class CapitalCfg
{
    public int ID;
    public string CapitalProp;
    public string Photo;
}
