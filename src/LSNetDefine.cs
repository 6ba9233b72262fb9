/// <summary>
/// Shared LS protocol constants and a reader that pulls one value of a declared column type from a
/// NetReceiver.
/// </summary>
public class LSNetDefine
{
    /// <summary>
    /// Escape and end marker share one byte value; NetSender.Transfer writes a data byte of that
    /// value followed by MESSAGE_ESCAPE_ESCAPE, and two of them in a row as the end.
    /// </summary>
    public const byte MESSAGE_ESCAPE = 0xEE;
    public const byte MESSAGE_END = 0xEE;
    public const byte MESSAGE_ESCAPE_ESCAPE = 0x00;
    public const int SMALL_RECV_BUFFER_SIZE = 256;

    /// <summary>
    /// Each case calls the matching NetReceiver reader and boxes the result: WORD is a signed
    /// short, DWORD an int, QWORD and OBJECT a long. An unlisted type returns null without
    /// consuming any bytes.
    /// </summary>
    public static object ReadData(SC_DATA_TYPE_ENUM colType, NetReceiver message)
    {
        switch (colType)
        {
            case SC_DATA_TYPE_ENUM.SC_TYPE_BYTE:
                {
                    byte data = message.ReadByte();
                    return data;
                }
            case SC_DATA_TYPE_ENUM.SC_TYPE_WORD:
                {
                    short data = message.ReadInt16();
                    return data;
                }
            case SC_DATA_TYPE_ENUM.SC_TYPE_DWORD:
                {
                    int data = message.ReadInt32();
                    return data;
                }
            case SC_DATA_TYPE_ENUM.SC_TYPE_QWORD:
                {
                    long data = message.ReadInt64();
                    return data;
                }
            case SC_DATA_TYPE_ENUM.SC_TYPE_FLOAT:
                {
                    float data = message.ReadFloat();
                    return data;
                }
            case SC_DATA_TYPE_ENUM.SC_TYPE_DOUBLE:
                {
                    double data = message.ReadDouble();
                    return data;
                }
            case SC_DATA_TYPE_ENUM.SC_TYPE_STRING:
                {
                    string data = message.ReadString();
                    return data;
                }
            case SC_DATA_TYPE_ENUM.SC_TYPE_OBJECT:
                {
                    long data = message.ReadObject();
                    return data;
                }
        }
        return null;
    }
}
