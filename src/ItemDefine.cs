/// <summary>
/// Item kinds and quality colours, as the item tables hold them (item_main_cfg Type and Color).
/// </summary>
public class ItemDefine
{
    /// <summary>The Type codes of the tool items that auto-selling may sell: supplies (the potions) and props.</summary>
    public enum ItemType
    {
        Supply = 2040,
        Prop = 3001,
    }

    /// <summary>Quality colours, lowest first ("quality_1" is white).</summary>
    public enum ItemColor
    {
        White = 1,
        Green = 2,
    }
}
