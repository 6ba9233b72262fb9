/// <summary>
/// A row of global_cfg: one tuning value, found by Domain and Key.
/// </summary>
public class GlobalCfg
{
    public int ID;
    public string Domain;
    public string Key;
    public string Value;
}
