/// <summary>
/// Who may pick up an owned drop (the mode field of SERVER_CUSTOMMSG_PICKUP_ITEM_LIST).
/// </summary>
public enum E_DROP_OWNER_MODE
{
    /// <summary>Anyone.</summary>
    E_DROP_OWNER_MODE_ALL = 0,
    /// <summary>The player or team that did the damage.</summary>
    E_DROP_OWNER_MODE_DAMAGE = 1,
    /// <summary>Only the killer.</summary>
    E_DROP_OWNER_MODE_KILL = 2,
}
