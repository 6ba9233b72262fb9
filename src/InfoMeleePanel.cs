/// <summary>
/// The detail panel of a melee weapon (EquipMainCfg.Prefabs "InfoMeleePanel"); see EquipInfoPanel.
/// </summary>
[XLua.Hotfix]
public class InfoMeleePanel : EquipInfoPanel
{
}
