/// <summary>
/// Equipment slots, numbered from 1 as the equip_info_rec record numbers them.
/// </summary>
public enum EQUIPMENTPOSITION
{
    WEAPON2 = 2,
    WEAPON5 = 5,
}
