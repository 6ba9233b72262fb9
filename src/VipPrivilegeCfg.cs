using System.Collections.Generic;

/// <summary>
/// vip_cfg.xml row: one privilege's text per VIP level 1..9 and whether each level shows it
/// (-1 when the table has no flag for that level).
/// </summary>
public class VipPrivilegeCfg
{
    public int ID;
    public string Language;
    public Dictionary<int, string> Privileges;
    public Dictionary<int, int> PrivilegeShowFlag;
}
