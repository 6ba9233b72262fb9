/// <summary>
/// The store (opened by name when gold runs short). Its prefab holds what it shows.
/// </summary>
[XLua.Hotfix]
public class StorePanel : UIBase
{
}
