/// <summary>
/// Chooses a piece of equipment for a function: opened with the name of the panel the choice goes
/// to (e.g. "WingRefiningPanel"), or with nothing for enhancement.
/// </summary>
[XLua.Hotfix]
public class EquipSelectPanel : UIBase
{
}
