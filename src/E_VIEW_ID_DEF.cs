/// <summary>
/// Ids of the server's views (containers). The client moves items between them by these numbers
/// (CLIENT_CUSTOMMSG_MOVEITEM: equipment 1, equipment bag 6, surplus bag 12).
/// </summary>
public enum E_VIEW_ID_DEF
{
    VIEW_ID_EQUIP = 1,
    VIEW_ID_TOOL = 2,
    VIEW_ID_JEWEL_BAG = 3,
    VIEW_ID_GROWTH_BOX = 4,
    VIEW_ID_PET_BOX = 5,
    VIEW_ID_EQUIP_BAG = 6,
    VIEW_ID_SURPLUS_BAG = 12,
}
