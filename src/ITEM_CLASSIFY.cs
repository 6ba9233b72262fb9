/// <summary>
/// What an id shown in the item tip is: an item (ItemMainCfg), a soul (SoulMainCfg) or a skill.
/// </summary>
public enum ITEM_CLASSIFY
{
    ITEM,
    SOUL,
    SKILL,
}
