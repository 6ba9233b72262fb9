/// <summary>
/// client_system_cfg.xml row: one client-side tuning value, found by Group and Key.
/// </summary>
public class ClientSystemCfg
{
    public int ID;
    public string Group;
    public string Key;
    public string Value;
}
