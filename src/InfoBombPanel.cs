/// <summary>
/// The detail panel of a bomb (EquipMainCfg.Prefabs "InfoBombPanel"); see EquipInfoPanel.
/// </summary>
[XLua.Hotfix]
public class InfoBombPanel : EquipInfoPanel
{
}
