/// <summary>
/// Low three bits of a rule-record target's flag byte: how its damage number is encoded. 7 means
/// the target carries no damage number.
/// </summary>
public enum MSG_DAMAGE_TYPE
{
    MSG_DAMAGE_0 = 0,
    MSG_DAMAGE_1 = 1,
    MSG_DAMAGE_INT8 = 2,
    MSG_DAMAGE_INT16 = 3,
    MSG_DAMAGE_INT32 = 4,
    MSG_DAMAGE_UINT8 = 5,
    MSG_DAMAGE_UINT16 = 6,
}
