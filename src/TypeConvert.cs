/*
 * Static helpers that pack small floats into sign-magnitude tenths, round seconds to server
 * milliseconds, and format object identifiers.
 */
using UnityEngine;

public class TypeConvert
{
    public TypeConvert()
    {
    }
    /// <summary>
    /// Rounds down to a multiple of 100 ms with a floor of 100: 0.25 gives 200, 0.05 gives 100.
    /// </summary>
    public static int getServerTimeFormSecond(float sec)
    {
        int ms = (int)(sec * 1000);
        if (ms < 100) return 100;
        return ms / 100 * 100;
    }

    private static bool IS_WORD_NEGATIVE(ushort word_num)
    {
        return (word_num & 0x8000) == 0x8000;
    }

    private static float SIGN_WORD_TO_FLOAT(ushort word_num)
    {
        return word_num & 0x7fff;
    }

    private static bool IS_BYTE_NEGATIVE(byte byte_num)
    {
        return (byte_num & 0x80) == 0x80;
    }

    private static float SIGN_BYTE_TO_FLOAT(byte sbyte_num)
    {
        return sbyte_num & 0x7f;
    }
    
    public static float WORD_TO_FLOAT(ushort word_num)
    {
        return IS_WORD_NEGATIVE(word_num) ? -0.1f * SIGN_WORD_TO_FLOAT(word_num) : 0.1f * SIGN_WORD_TO_FLOAT(word_num);
    }

    public static ushort FLOAT_TO_WORD(float float_num)
    {
        // Top bit is the sign and the rest is truncated tenths: -1.5 gives 15 | 0x8000 = 0x800F,
        // which WORD_TO_FLOAT returns as -1.5. Zero takes the negative branch, giving 0x8000.
        return (ushort)(float_num > 0 ? (int)(float_num * 10) : ((int)(float_num * -10) | 0x8000));
    }

    public static float BYTE_TO_FLOAT(byte byte_num)
    {
        return IS_BYTE_NEGATIVE(byte_num) ? -0.1f * SIGN_BYTE_TO_FLOAT(byte_num) : 0.1f * SIGN_BYTE_TO_FLOAT(byte_num);
    }

    public static byte FLOAT_TO_BYTE(float float_num)
    {
        return (byte)(float_num > 0 ? (int)(float_num * 10) : ((int)(float_num * -10) | 0x80));
    }

    /// <summary>
    /// Low 32 bits print first: (3L &lt;&lt; 32) | 7 gives "[7-3]".
    /// </summary>
    public static string IdentToString(long ident)
    {
        int id = (int)ident;
        int objtype = (int)(ident >> 32);
        return string.Format("[{0}-{1}]", id, objtype);
    }
}
