/// <summary>
/// The detail panel of a bomb (EquipMainCfg.Prefabs "InfoBombPanel"); see EquipInfoPanel.
/// </summary>
public class InfoBombPanel : EquipInfoPanel
{
}
