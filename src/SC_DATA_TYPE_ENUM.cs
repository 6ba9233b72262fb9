/// <summary>
/// LS wire type codes of declared properties and record columns (the type byte after each name in
/// messages 102 and 103). The codes follow NetSender.WriteArg's tags, with OBJECT after STRING.
/// </summary>
public enum SC_DATA_TYPE_ENUM
{
    SC_TYPE_UNKNOWN = 0,
    SC_TYPE_BYTE = 2,
    SC_TYPE_WORD = 3,
    SC_TYPE_DWORD = 4,
    SC_TYPE_QWORD = 5,
    SC_TYPE_FLOAT = 6,
    SC_TYPE_DOUBLE = 7,
    SC_TYPE_STRING = 8,
    SC_TYPE_OBJECT = 9,
}
