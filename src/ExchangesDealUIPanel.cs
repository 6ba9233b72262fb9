/// <summary>
/// The auction house's selling panel, opened with the item, its view id and its slot: shows the
/// item to put on auction.
/// </summary>
[XLua.Hotfix]
public class ExchangesDealUIPanel : UIBase
{
    protected override void OnStart()
    {
        NetObject item = m_data != null && m_data.Length > 0 ? m_data[0] as NetObject : null;
        if (item == null)
        {
            return;
        }
        SetText(cacheTransform, "name", GameItemUtil.GetItemName(item.ConfigID));
        SetPhoto(cacheTransform, "icon", item.GetProperty<string>("Photo"));
    }
}
