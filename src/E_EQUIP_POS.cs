/// <summary>
/// Equipment slots (EquipBox.Pos); the two weapon slots come first.
/// </summary>
public enum E_EQUIP_POS
{
    E_EQUIP_POS_FIRST_WEAPON_SLOT = 0,
    E_EQUIP_POS_SECOND_WEAPON_SLOT = 1,
}
