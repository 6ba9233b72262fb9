/*
 * Converts loosely typed values into ints, longs, floats, doubles, bools, strings, colors and
 * string lists. The numeric and bool converters return a value of their own type directly.
 * Otherwise they parse trimmed strings with the invariant culture, or fall back to Convert with
 * the invariant culture and catch its failures. FloatConvert goes through DoubleConvert, and
 * ColorConvert builds on StringSplit and FloatConvert.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Lenient conversions of config text and record values: a value that is null, empty or does not
/// parse gives the default instead of throwing.
/// </summary>
public static class GameConvert
{
    public static int IntConvert(object value, int defaultValue = 0)
    {
        if (value is int)
        {
            return (int)value;
        }
        string text = value as string;
        if (text != null)
        {
            int result;
            if (int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            // Text such as "3.7" or "1e3" fails the integer parse and is read as a double, then
            // truncated toward zero: "3.7" gives 3 and "-3.7" gives -3. Text outside the int range
            // gives the default.
            double d;
            if (double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d >= int.MinValue && d <= int.MaxValue)
            {
                return (int)d;
            }
            return defaultValue;
        }
        try
        {
            // Other boxed types, such as long, float or an enum, go through Convert. Convert
            // rounds fractions to the nearest integer with ties to even, so 2.5 gives 2. It throws
            // on overflow or on an unsupported type, and the catch below turns that into the
            // default.
            return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            return defaultValue;
        }
    }

    public static long LongConvert(object value, long defaultValue = 0)
    {
        if (value is long)
        {
            return (long)value;
        }
        string text = value as string;
        if (text != null)
        {
            long result;
            // Unlike IntConvert, there is no floating-point fallback here, so "3.7" gives the
            // default.
            return long.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
        try
        {
            return value == null ? defaultValue : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            return defaultValue;
        }
    }

    public static float FloatConvert(object value, float defaultValue = 0f)
    {
        // A double outside the float range becomes infinity when cast.
        return (float)DoubleConvert(value, defaultValue);
    }

    public static double DoubleConvert(object value, double defaultValue = 0)
    {
        string text = value as string;
        if (text != null)
        {
            double result;
            return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
        try
        {
            return value == null ? defaultValue : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// "1"/"true" (any case) are true, "0"/"false" false; numbers are true when not zero.
    /// </summary>
    public static bool BoolConvert(object value, bool defaultValue = false)
    {
        if (value is bool)
        {
            return (bool)value;
        }
        string text = value as string;
        if (text != null)
        {
            text = text.Trim();
            bool b;
            // bool.TryParse ignores case, so "TRUE" parses. Other text is then tried as a number:
            // "2" is true, "0.0" is false, and "abc" gives the default.
            if (bool.TryParse(text, out b))
            {
                return b;
            }
            double d;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return d != 0;
            }
            return defaultValue;
        }
        try
        {
            // A non-string value is true when its double value is not zero; a type Convert cannot
            // handle gives the default.
            return value == null ? defaultValue : Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
        }
        catch (Exception)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Null gives "", other values their invariant text.
    /// </summary>
    public static string StringConvert(object value)
    {
        if (value == null)
        {
            return string.Empty;
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "r,g,b[,a]" with components 0..1, or 0..255 when any component is above 1; a missing alpha
    /// is opaque.
    /// </summary>
    public static Color ColorConvert(string value, char separator)
    {
        List<string> parts = StringSplit(value, separator);
        // An alpha of -1 marks it as not given. A parsed negative alpha is treated the same way
        // and also ends up opaque.
        float[] c = new float[] { 0f, 0f, 0f, -1f };
        bool bytes = false;
        // Parts past the fourth are ignored, and missing components stay 0.
        for (int i = 0; i < parts.Count && i < 4; i++)
        {
            c[i] = FloatConvert(parts[i]);
            // Any component above 1, alpha included, switches all four to the 0..255 scale.
            // "255,128,0" gives about (1, 0.502, 0, 1), while "1,0.5,0" is kept as given.
            if (c[i] > 1f)
            {
                bytes = true;
            }
        }
        float scale = bytes ? 255f : 1f;
        float a = c[3] < 0f ? 1f : c[3] / scale;
        return new Color(c[0] / scale, c[1] / scale, c[2] / scale, a);
    }

    /// <summary>
    /// Splits and trims; null or empty text gives an empty list.
    /// </summary>
    public static List<string> StringSplit(string value, char separator)
    {
        List<string> list = new List<string>();
        if (string.IsNullOrEmpty(value))
        {
            return list;
        }
        // Empty pieces are kept: "a,,b" gives three entries, the middle one empty.
        string[] parts = value.Split(separator);
        for (int i = 0; i < parts.Length; i++)
        {
            list.Add(parts[i].Trim());
        }
        return list;
    }
}
