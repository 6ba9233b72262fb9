/// <summary>
/// Equipment slot numbers as the "ActiveWeapon" property holds them.
/// </summary>
public enum EQUIP_TYPE
{
    ET_EQUIPMENT_5 = 5,
}
