/// <summary>
/// One level of an enhancement formula: the property gained at that level in each of the six
/// property slots (AddProp-encoded numbers, empty when the slot gains nothing).
/// </summary>
public class FormulaCfg
{
    public int ID;
    public int Level;
    public string UpgradeValue0;
    public string UpgradeValue1;
    public string UpgradeValue2;
    public string UpgradeValue3;
    public string UpgradeValue4;
    public string UpgradeValue5;
}
