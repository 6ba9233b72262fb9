/// <summary>
/// The detail panel of a bag (EquipMainCfg.Prefabs "InfoBagPanel"); see EquipInfoPanel.
/// </summary>
public class InfoBagPanel : EquipInfoPanel
{
}
