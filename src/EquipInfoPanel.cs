/// <summary>
/// The detail panel of a piece of equipment (EquipMainCfg.Prefabs names it): InitInfo shows the
/// item's name and icon; tipPos is the side of the cell it shows on.
/// </summary>
[XLua.Hotfix]
public class EquipInfoPanel : UIBase
{
    public TIP_POS tipPos;
    protected NetObject m_item;

    public void InitInfo(NetObject item)
    {
        m_item = item;
        if (item == null)
        {
            return;
        }
        SetText(cacheTransform, "name", GameItemUtil.GetItemName(item.ConfigID));
        SetPhoto(cacheTransform, "icon", item.GetProperty<string>("Photo"));
    }
}
