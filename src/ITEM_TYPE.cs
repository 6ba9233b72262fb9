/// <summary>
/// Item types (ItemMainCfg.Type) the client treats specially: the potions.
/// </summary>
public enum ITEM_TYPE
{
    ITEM_TYPE_Medicine_HP = 2040,
    ITEM_TYPE_Medicine_MP = 2041,
}
