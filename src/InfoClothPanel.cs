/// <summary>
/// The detail panel of a clothing (EquipMainCfg.Prefabs "InfoClothPanel"); see EquipInfoPanel.
/// </summary>
[XLua.Hotfix]
public class InfoClothPanel : EquipInfoPanel
{
}
