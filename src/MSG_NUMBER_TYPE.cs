/// <summary>
/// Low five bits of an LS number tag (top two bits 0). RuleReader relies on INT_0..UINT32,
/// FLOAT_0..FLOAT and DOUBLE_0..DOUBLE being ranges.
/// </summary>
public enum MSG_NUMBER_TYPE
{
    MSG_NUMBER_FALSE = 0,
    MSG_NUMBER_TRUE = 1,
    MSG_NUMBER_INT_0 = 2,
    MSG_NUMBER_INT_1 = 3,
    MSG_NUMBER_INT__1 = 4,
    MSG_NUMBER_INT8 = 5,
    MSG_NUMBER_INT16 = 6,
    MSG_NUMBER_INT32 = 7,
    MSG_NUMBER_UINT8 = 8,
    MSG_NUMBER_UINT16 = 9,
    MSG_NUMBER_UINT32 = 10,
    MSG_NUMBER_INT64 = 11,
    MSG_NUMBER_UINT64 = 12,
    MSG_NUMBER_FLOAT_0 = 13,
    MSG_NUMBER_FLOAT_1 = 14,
    MSG_NUMBER_FLOAT__1 = 15,
    MSG_NUMBER_FLOAT = 16,
    MSG_NUMBER_DOUBLE_0 = 17,
    MSG_NUMBER_DOUBLE_1 = 18,
    MSG_NUMBER_DOUBLE__1 = 19,
    MSG_NUMBER_DOUBLE = 20,
    //朝向
    MSG_NUMBER_ORIENT = 21,
    MSG_NUMBER_XZ = 22,
    MSG_NUMBER_XYZ = 23,
    MSG_NUMBER_XZO = 24,
    MSG_NUMBER_XYZO = 25,
}
