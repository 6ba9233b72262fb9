// The stand-in game server: world.json, read once. It declares the property and record tables
// (name -> SC_DATA_TYPE_ENUM name, in index order) and describes the scene, the player, the other
// objects, the player's views and records, and the named message lists GM "push <name>" sends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace StandInServer
{
    public class World
    {
        public readonly List<LSPropertyEntry> Properties = new List<LSPropertyEntry>();
        public readonly List<LSRecordTableEntry> Records = new List<LSRecordTableEntry>();
        private readonly Dictionary<string, int> m_propIndex = new Dictionary<string, int>();
        private readonly Dictionary<string, int> m_recordIndex = new Dictionary<string, int>();
        public readonly JsonElement Root;

        public World(string path)
        {
            Root = JsonDocument.Parse(File.ReadAllText(path), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }).RootElement;
            foreach (JsonProperty p in Root.GetProperty("properties").EnumerateObject())
            {
                m_propIndex[p.Name] = Properties.Count;
                Properties.Add(new LSPropertyEntry { PropName = p.Name, PropType = (byte)TypeOf(p.Value.GetString()) });
            }
            foreach (JsonProperty r in Root.GetProperty("records").EnumerateObject())
            {
                List<byte> cols = new List<byte>();
                foreach (JsonElement c in r.Value.EnumerateArray())
                    cols.Add((byte)TypeOf(c.GetString()));
                m_recordIndex[r.Name] = Records.Count;
                Records.Add(new LSRecordTableEntry { RecordName = r.Name, ColumnCount = cols.Count, ColumnTypes = cols.ToArray() });
            }
        }

        private static SC_DATA_TYPE_ENUM TypeOf(string name)
        {
            return (SC_DATA_TYPE_ENUM)Enum.Parse(typeof(SC_DATA_TYPE_ENUM), name.StartsWith("SC_TYPE_") ? name : "SC_TYPE_" + name);
        }

        public int RecordIndex(string name)
        {
            int index;
            if (!m_recordIndex.TryGetValue(name, out index))
                throw new ArgumentException("record not declared in world.json: " + name);
            return index;
        }

        /// <summary>{"Name": value, ...} -> (declared index, value of the declared type); extra
        /// pairs (name, value) come first, e.g. the chosen role's name.</summary>
        public List<KeyValuePair<int, object>> Props(JsonElement obj, params object[] extra)
        {
            Dictionary<int, object> result = new Dictionary<int, object>();
            if (obj.ValueKind == JsonValueKind.Object)
                foreach (JsonProperty p in obj.EnumerateObject())
                    result[PropIndex(p.Name)] = Value(p.Value, (SC_DATA_TYPE_ENUM)Properties[PropIndex(p.Name)].PropType);
            for (int i = 0; i + 1 < extra.Length; i += 2)
            {
                int index = PropIndex((string)extra[i]);
                result[index] = Value(JsonSerializer.SerializeToElement(extra[i + 1]), (SC_DATA_TYPE_ENUM)Properties[index].PropType);
            }
            return new List<KeyValuePair<int, object>>(result);
        }

        private int PropIndex(string name)
        {
            int index;
            if (!m_propIndex.TryGetValue(name, out index))
                throw new ArgumentException("property not declared in world.json: " + name);
            return index;
        }

        public List<object[]> Rows(string record, JsonElement rows)
        {
            LSRecordTableEntry rec = Records[RecordIndex(record)];
            List<object[]> result = new List<object[]>();
            foreach (JsonElement row in rows.EnumerateArray())
            {
                object[] values = new object[rec.ColumnCount];
                int col = 0;
                foreach (JsonElement v in row.EnumerateArray())
                {
                    if (col < values.Length)
                        values[col] = Value(v, (SC_DATA_TYPE_ENUM)rec.ColumnTypes[col]);
                    col++;
                }
                if (col != values.Length)
                    throw new ArgumentException(string.Format("record {0} has {1} columns, a row gives {2}", record, values.Length, col));
                result.Add(values);
            }
            return result;
        }

        public object Cell(string record, int col, JsonElement v)
        {
            return Value(v, (SC_DATA_TYPE_ENUM)Records[RecordIndex(record)].ColumnTypes[col]);
        }

        public static object Value(JsonElement v, SC_DATA_TYPE_ENUM type)
        {
            string text = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
                text = v.GetBoolean() ? "1" : "0";
            CultureInfo c = CultureInfo.InvariantCulture;
            switch (type)
            {
                case SC_DATA_TYPE_ENUM.SC_TYPE_BYTE: return byte.Parse(text, c);
                case SC_DATA_TYPE_ENUM.SC_TYPE_WORD: return short.Parse(text, c);
                case SC_DATA_TYPE_ENUM.SC_TYPE_DWORD: return int.Parse(text, c);
                case SC_DATA_TYPE_ENUM.SC_TYPE_QWORD:
                case SC_DATA_TYPE_ENUM.SC_TYPE_OBJECT: return text.StartsWith("now") ? Now(text.Substring(3)) : long.Parse(text, c);
                case SC_DATA_TYPE_ENUM.SC_TYPE_FLOAT: return float.Parse(text, c);
                case SC_DATA_TYPE_ENUM.SC_TYPE_DOUBLE: return double.Parse(text, c);
                default: return text;
            }
        }

        /// <summary>The server time (ms) plus an offset in ms ("", "+60000", "-5000").</summary>
        private static long Now(string offset)
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + (offset.Length == 0 ? 0 : long.Parse(offset, CultureInfo.InvariantCulture));
        }

        /// <summary>An untyped custom-message argument: a whole number is an int (a long when it
        /// does not fit), another number a float, text a string, true/false a bool; {"long": n},
        /// {"double": n}, {"float": n} or {"int": n} choose the type, {"now": ms} is the server time plus ms (a long); {"point": [x, z]} or [x, y, z]
        /// is a point (sent in tenths); {"object": n} is an object id (a ulong, sent as an object id).</summary>
        public static object Arg(JsonElement v)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.String: return v.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number:
                    int i;
                    long l;
                    if (v.TryGetInt32(out i)) return i;
                    if (v.TryGetInt64(out l)) return l;
                    return v.GetSingle();
                case JsonValueKind.Object:
                    foreach (JsonProperty p in v.EnumerateObject())
                    {
                        switch (p.Name)
                        {
                            case "long": return p.Value.GetInt64();
                            case "object": return (ulong)p.Value.GetInt64();
                            case "double": return p.Value.GetDouble();
                            case "float": return p.Value.GetSingle();
                            case "int": return p.Value.GetInt32();
                            case "now": return Now(p.Value.GetRawText());
                            case "point":
                                List<float> xyz = new List<float>();
                                foreach (JsonElement e in p.Value.EnumerateArray())
                                    xyz.Add(e.GetSingle());
                                return xyz.Count == 2 ? new DranenorPoint { x = xyz[0], z = xyz[1] } : new DranenorPoint { x = xyz[0], y = xyz[1], z = xyz[2] };
                        }
                    }
                    break;
            }
            throw new ArgumentException("not a custom-message argument: " + v.GetRawText());
        }

        public static float[] Position(JsonElement obj)
        {
            JsonElement pos;
            List<float> result = new List<float>();
            if (obj.TryGetProperty("pos", out pos))
                foreach (JsonElement v in pos.EnumerateArray())
                    result.Add(v.GetSingle());
            while (result.Count < 4)
                result.Add(0f);
            return result.ToArray();
        }
    }
}
