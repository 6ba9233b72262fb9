/// <summary>
/// rune_main_cfg.xml row: a rune item. Public fields, read by name as its default properties.
/// </summary>
public class RuneMainCfg
{
    public int ID;
    public string Photo;
    public int Color;
}
