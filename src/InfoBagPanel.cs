/// <summary>
/// The detail panel of a bag (EquipMainCfg.Prefabs "InfoBagPanel"); see EquipInfoPanel.
/// </summary>
[XLua.Hotfix]
public class InfoBagPanel : EquipInfoPanel
{
}
