/// <summary>
/// Equipment slots (EquipBox.Pos); the two weapon slots come first.
/// </summary>
public enum E_EQUIP_POS
{
    E_EQUIP_POS_FIRST_WEAPON_SLOT = 0,
    E_EQUIP_POS_SECOND_WEAPON_SLOT = 1,
    EQUIPPOS_MELEEMACHINE = 3,      // the robot's knife
    EQUIPPOS_FLOATGUN = 4,          // the robot's gun
    EQUIPPOS_FLOAT = 5,             // the robot's missile (the throwable slot)
    /// <summary>Used as a view id in MOVEITEM: the equipment bag (E_VIEW_ID_DEF.VIEW_ID_EQUIP_BAG).</summary>
    EQUIPPOS_EQUIPBAGSTART = 6,
    EQUIPPOS_ROBOT = 7,             // the robot (the character's body)
}
