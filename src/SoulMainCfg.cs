/// <summary>
/// soul_main_cfg.xml row: a soul item. Public fields, read by name as its default properties.
/// </summary>
public class SoulMainCfg
{
    public int ID;
    public string Photo;
    public int Color;
    public string ItemBaseTips;
    public string ItemFunctionTips;
    /// <summary>Kind of soul as a bit; a single bit means it can be salvaged.</summary>
    public int MSType;
    public int DecomposeValue;
    public long AddProp0;
    public long AddProp1;
}
