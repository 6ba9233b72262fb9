/*
 * Converts between boxed CLR values and RenteRen variable-list items: ToObject reads an item or
 * VarData back out by its type tag, ReadObject picks the tag and field for a value, and WriteArg
 * appends such an item to a VarList.
 */
using System;
using RenteRen;

public static class VarListUtil
{
    /// <summary>
    /// Word comes back as short, Dword as int, and Qword and Object both as long; an unknown type
    /// throws NotSupportedException.
    /// </summary>
    public static object ToObject(VarData data, RenteRen.VarListDataTypes type)
    {
        switch (type)
        {
            case RenteRen.VarListDataTypes.Byte:
                return (byte)data.IntVal;
            case RenteRen.VarListDataTypes.Word:
                return (short)data.IntVal;
            case RenteRen.VarListDataTypes.Dword:
                return data.IntVal;
            case RenteRen.VarListDataTypes.Qword:
            case RenteRen.VarListDataTypes.Object:
                return data.Int64Val;
            case RenteRen.VarListDataTypes.Float:
                return data.FloatVal;
            case RenteRen.VarListDataTypes.Double:
                return data.DoubleVal;
            case RenteRen.VarListDataTypes.String:
                return data.StringVal;
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Same mapping as the VarData overload, taking the type from the item itself.
    /// </summary>
    public static object ToObject(this VarListItem item)
    {
        switch (item.Type)
        {
            case RenteRen.VarListDataTypes.Byte:
                return (byte)item.IntVal;
            case RenteRen.VarListDataTypes.Word:
                return (short)item.IntVal;
            case RenteRen.VarListDataTypes.Dword:
                return item.IntVal;
            case RenteRen.VarListDataTypes.Qword:
            case RenteRen.VarListDataTypes.Object:
                return item.Int64Val;
            case RenteRen.VarListDataTypes.Float:
                return item.FloatVal;
            case RenteRen.VarListDataTypes.Double:
                return item.DoubleVal;
            case RenteRen.VarListDataTypes.String:
                return item.StringVal;
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Enums are first converted to their underlying type. Bool is stored as Byte 1 or 0 and so
    /// reads back as a byte. Unsigned values keep their bits in the signed field: uint 0xFFFFFFFF
    /// becomes IntVal -1. A ushort goes in as its plain value, so 65535 is stored as 65535 and
    /// ToObject's short cast returns -1. A null value throws at GetType; other types throw
    /// NotSupportedException.
    /// </summary>
    public static void ReadObject(this VarListItem item, object val)
    {
        Type type = val.GetType();
        if (type.IsEnum)
        {
            val = Convert.ChangeType(val, Enum.GetUnderlyingType(type));
        }
        if (val is bool)
        {
            item.IntVal = (bool)val ? 1 : 0; item.Type = VarListDataTypes.Byte;
        }
        else if (val is int || val is uint)
        {
            item.IntVal = val is uint ? unchecked((int)(uint)val) : (int)val; item.Type = VarListDataTypes.Dword;
        }
        else if (val is long || val is ulong)
        {
            item.Int64Val = val is ulong ? unchecked((long)(ulong)val) : (long)val; item.Type = VarListDataTypes.Qword;
        }
        else if (val is float)
        {
            item.FloatVal = (float)val; item.Type = VarListDataTypes.Float;
        }
        else if (val is byte)
        {
            item.IntVal = (byte)val; item.Type = VarListDataTypes.Byte;
        }
        else if (val is short || val is ushort)
        {
            item.IntVal = Convert.ToInt32(val); item.Type = VarListDataTypes.Word;
        }
        else if (val is string)
        {
            item.StringVal = (string)val; item.Type = VarListDataTypes.String;
        }
        else if (val is double)
        {
            item.DoubleVal = (double)val; item.Type = VarListDataTypes.Double;
        }
        else
        {
            throw new NotSupportedException();
        }
    }
    
    /// <summary>
    /// Builds a fresh item on each call, so the list gets one entry per argument.
    /// </summary>
    public static void WriteArg(RenteRen.VarList varlist, object arg)
    {
        RenteRen.VarListItem item = new RenteRen.VarListItem();
        item.ReadObject(arg);
        varlist.Args.Add(item);
    }
}
