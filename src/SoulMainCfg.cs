/// <summary>
/// soul_main_cfg.xml row: a soul item. Public fields, read by name as its default properties.
/// </summary>
public class SoulMainCfg
{
    public int ID;
    public string Photo;
}
