/// <summary>
/// The player's item bags, by the server's view id.
/// </summary>
public enum ItemBagType
{
    Package = E_VIEW_ID_DEF.VIEW_ID_TOOL,
}
