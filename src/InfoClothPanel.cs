/// <summary>
/// The detail panel of a clothing (EquipMainCfg.Prefabs "InfoClothPanel"); see EquipInfoPanel.
/// </summary>
public class InfoClothPanel : EquipInfoPanel
{
}
