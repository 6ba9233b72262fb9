using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/// <summary>
/// Base of every config table loader. ConfigManager creates each loader once and calls Load;
/// the loader reads its tables in OnLoad, usually with ReadConfig.
/// </summary>
public abstract class ConfigLoaderBase
{
    private static readonly Dictionary<Type, Dictionary<string, FieldInfo>> m_rowFields = new Dictionary<Type, Dictionary<string, FieldInfo>>();

    public bool IsLoaded { get; private set; }

    public void Load()
    {
        IsLoaded = true;
        OnLoad();
    }

    public void Unload()
    {
        IsLoaded = false;
        OnUnload();
    }

    protected abstract void OnLoad();

    protected abstract void OnUnload();

    /// <summary>
    /// Reads each Table/Row element of the XML at path in bundle into a new T: every public field
    /// named like an attribute gets the attribute's value (fields without one keep their own
    /// value), then onRow gets the row. Returns false when the file is missing.
    /// </summary>
    protected bool ReadConfig<T>(string path, Action<T> onRow, string bundle = "config.bundle") where T : new()
    {
        XmlDocument doc = ConfigManager.GetDocument(path, bundle);
        if (doc == null || doc.DocumentElement == null)
        {
            return false;
        }
        Dictionary<string, FieldInfo> fields = GetRowFields(typeof(T));
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            XmlElement element = node as XmlElement;
            if (element == null || element.Name != "Row")
            {
                continue;
            }
            T row = new T();
            object boxed = row;
            foreach (XmlAttribute attribute in element.Attributes)
            {
                FieldInfo field;
                if (fields.TryGetValue(attribute.Name, out field))
                {
                    object value = ConvertValue(attribute.Value, field.FieldType);
                    if (value != null)
                    {
                        field.SetValue(boxed, value);
                    }
                }
            }
            if (onRow != null)
            {
                onRow((T)boxed);
            }
        }
        return true;
    }

    private static Dictionary<string, FieldInfo> GetRowFields(Type type)
    {
        lock (m_rowFields)
        {
            Dictionary<string, FieldInfo> fields;
            if (!m_rowFields.TryGetValue(type, out fields))
            {
                fields = new Dictionary<string, FieldInfo>();
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    fields[field.Name] = field;
                }
                m_rowFields.Add(type, fields);
            }
            return fields;
        }
    }

    /// <summary>
    /// Null for a field type that is not a plain value (lists, arrays): such fields are left alone.
    /// </summary>
    private static object ConvertValue(string text, Type type)
    {
        if (type == typeof(string)) return text;
        if (type == typeof(int)) return GameConvert.IntConvert(text);
        if (type == typeof(float)) return GameConvert.FloatConvert(text);
        if (type == typeof(double)) return GameConvert.DoubleConvert(text);
        if (type == typeof(long)) return GameConvert.LongConvert(text);
        if (type == typeof(bool)) return GameConvert.BoolConvert(text);
        if (type == typeof(short)) return (short)GameConvert.IntConvert(text);
        if (type == typeof(byte)) return (byte)GameConvert.IntConvert(text);
        if (type == typeof(uint)) return (uint)GameConvert.LongConvert(text);
        if (type.IsEnum) return Enum.ToObject(type, GameConvert.IntConvert(text));
        return null;
    }
}
