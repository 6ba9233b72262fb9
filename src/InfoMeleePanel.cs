/// <summary>
/// The detail panel of a melee weapon (EquipMainCfg.Prefabs "InfoMeleePanel"); see EquipInfoPanel.
/// </summary>
public class InfoMeleePanel : EquipInfoPanel
{
}
