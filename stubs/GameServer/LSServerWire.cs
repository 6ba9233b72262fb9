// The stand-in game server: the LS protocol. Frames are escaped as the client's LSProtocolAdapter
// reads them (0xEE 0x00 is a data 0xEE, 0xEE 0xEE ends a frame, the first byte is the opcode).
// Client frames are read with the game's NetReceiver, server frames written with its NetSender,
// in exactly the layouts NetworkManager's LS handlers and senders use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using RenteRen;

namespace StandInServer
{
    public class LSServerWire : IServerWire
    {
        private readonly MemoryStream m_frame = new MemoryStream();
        private bool m_escape;

        // Uncompressed opcode -> the compressed form the client maps to the same event.
        private static readonly Dictionary<int, int> Compressed = new Dictionary<int, int>
        {
            { 106, 201 }, { 116, 202 }, { 113, 203 }, { 124, 204 }, { 127, 205 }, { 130, 206 }, { 131, 207 },
        };

        public List<ClientMessage> Feed(byte[] buf, int count)
        {
            List<ClientMessage> result = new List<ClientMessage>();
            for (int i = 0; i < count; i++)
            {
                byte b = buf[i];
                if (m_escape)
                {
                    m_escape = false;
                    if (b == LSNetDefine.MESSAGE_END)
                    {
                        result.Add(Decode(m_frame.ToArray()));
                        m_frame.SetLength(0);
                        continue;
                    }
                    m_frame.WriteByte(LSNetDefine.MESSAGE_ESCAPE);
                    if (b != LSNetDefine.MESSAGE_ESCAPE_ESCAPE)
                        m_frame.WriteByte(b);
                }
                else if (b == LSNetDefine.MESSAGE_ESCAPE)
                    m_escape = true;
                else
                    m_frame.WriteByte(b);
            }
            return result;
        }

        private static ClientMessage Decode(byte[] frame)
        {
            ClientMessage msg = new ClientMessage { Kind = ClientKind.Unknown };
            NetReceiver r = new NetReceiver(Math.Max(frame.Length, 1), 0);
            r.Init(new MemoryStream(frame));
            try
            {
                switch (r.ID)
                {
                    case 1:
                        msg.Kind = ClientKind.Login;
                        int version = r.ReadInt32();
                        msg.Account = r.ReadString();
                        msg.Password = r.ReadString();
                        string loginString = r.ReadString();
                        int mode = r.ReadInt32();
                        string device = r.ReadString(), platform = r.ReadString(), sid = r.ReadString();
                        string net = r.ReadString(), model = r.ReadString();
                        msg.Text = string.Format("LOGIN version=0x{0:X4} account=\"{1}\" password=({2} chars) loginString=\"{3}\" mode={4} device=\"{5}\" platform=\"{6}\" server=\"{7}\" network=\"{8}\" model=\"{9}\"",
                            version, msg.Account, msg.Password.Length, loginString, mode, device, platform, sid, net, model);
                        break;
                    case 2:
                        msg.Kind = ClientKind.CreateRole;
                        msg.Slot = r.ReadInt32();
                        msg.Name = r.ReadString();
                        ReadArgs(r, r.ReadUInt16(), msg.Args);
                        msg.Text = string.Format("CREATE_ROLE slot={0} name=\"{1}\" args=({2})", msg.Slot, msg.Name, Show(msg.Args));
                        break;
                    case 3:
                        msg.Kind = ClientKind.DeleteRole;
                        msg.Name = r.ReadString();
                        msg.Text = string.Format("DELETE_ROLE name=\"{0}\"", msg.Name);
                        break;
                    case 4:
                        msg.Kind = ClientKind.ChooseRole;
                        msg.Name = r.ReadString();
                        msg.Text = string.Format("CHOOSE_ROLE name=\"{0}\"", msg.Name);
                        break;
                    case 6:
                        msg.Kind = ClientKind.Ready;
                        msg.Text = "READY";
                        break;
                    case 7:
                        msg.Kind = ClientKind.Custom;
                        ReadArgs(r, r.ReadUInt16(), msg.Args);
                        msg.Text = ShowCustom(msg.Args);
                        break;
                    default:
                        msg.Text = string.Format("UNKNOWN opcode={0} bytes={1}", r.ID, BitConverter.ToString(frame));
                        break;
                }
            }
            catch (Exception e)
            {
                msg.Kind = ClientKind.Unknown;
                msg.Text = string.Format("BAD opcode={0} ({1}) bytes={2}", r.ID, e.Message, BitConverter.ToString(frame));
            }
            return msg;
        }

        // The tags of NetSender.WriteArg.
        private static void ReadArgs(NetReceiver r, int count, List<object> args)
        {
            for (int i = 0; i < count; i++)
            {
                byte tag = r.ReadByte();
                switch (tag)
                {
                    case 2: args.Add(r.ReadByte()); break;
                    case 3: args.Add(r.ReadInt16()); break;
                    case 4: args.Add(r.ReadInt32()); break;
                    case 5: args.Add(r.ReadInt64()); break;
                    case 6: args.Add(r.ReadFloat()); break;
                    case 7: args.Add(r.ReadDouble()); break;
                    case 8: args.Add(r.ReadString()); break;
                    default: throw new InvalidDataException("unknown argument tag " + tag);
                }
            }
        }

        public static string Show(IEnumerable<object> args)
        {
            return string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a is long ? a + "L" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture)));
        }

        public static string ShowCustom(IList<object> args)
        {
            if (args.Count == 0)
                return "CUSTOM (empty)";
            int cmd = Convert.ToInt32(args[0]);
            string name = Enum.IsDefined(typeof(CLIENT_CUSTOM_MESSAGE_ENUM), cmd) ? ((CLIENT_CUSTOM_MESSAGE_ENUM)cmd).ToString() : cmd.ToString();
            return string.Format("CUSTOM {0}({1})", name, Show(args.Skip(1)));
        }

        // ---- server to client ----

        private static NetSender Begin(int opcode)
        {
            NetSender s = new NetSender();
            s.WriteInt8((byte)opcode);
            return s;
        }

        private static byte[] End(NetSender s, bool compress = false)
        {
            s.Transfer();
            byte[] framed = new byte[s.GetBufferLength()];
            Array.Copy(s.GetBuffer(), framed, framed.Length);
            if (!compress)
                return framed;
            byte[] raw = Unescape(framed);
            byte[] block = QuickLZ.compress(raw, 1, raw.Length - 1);
            byte[] body = new byte[block.Length + 1];
            body[0] = (byte)Compressed[raw[0]];
            block.CopyTo(body, 1);
            return Escape(body);
        }

        private static byte[] Unescape(byte[] framed)
        {
            List<byte> raw = new List<byte>();
            for (int i = 0; i < framed.Length - 2; i++)
            {
                raw.Add(framed[i]);
                if (framed[i] == LSNetDefine.MESSAGE_ESCAPE)
                    i++;
            }
            return raw.ToArray();
        }

        private static byte[] Escape(byte[] body)
        {
            List<byte> framed = new List<byte>();
            foreach (byte b in body)
            {
                framed.Add(b);
                if (b == LSNetDefine.MESSAGE_ESCAPE)
                    framed.Add(LSNetDefine.MESSAGE_ESCAPE_ESCAPE);
            }
            framed.Add(LSNetDefine.MESSAGE_END);
            framed.Add(LSNetDefine.MESSAGE_END);
            return framed.ToArray();
        }

        // A value in the form LSNetDefine.ReadData reads for its declared type.
        private static void WriteValue(NetSender s, object v)
        {
            switch (v)
            {
                case byte b: s.WriteInt8(b); break;
                case short h: s.WriteInt16(h); break;
                case int i: s.WriteInt32(i); break;
                case long l: s.WriteInt64(l); break;
                case float f: s.WriteFloat(f); break;
                case double d: s.WriteDouble(d); break;
                case string str: s.WriteString(str); break;
                default: throw new ArgumentException("no LS form for " + v);
            }
        }

        // NetObject.SetProperites(NetReceiver, count): uint16 index, then the value.
        private static void WriteProps(NetSender s, IList<KeyValuePair<int, object>> props)
        {
            s.WriteUInt16((ushort)props.Count);
            foreach (KeyValuePair<int, object> p in props)
            {
                s.WriteUInt16((ushort)p.Key);
                WriteValue(s, p.Value);
            }
        }

        private static NetSender BeginRecord(int opcode, ObjectIDTypes type, long id, int record)
        {
            NetSender s = Begin(opcode);
            s.WriteInt8((byte)type);
            s.WriteInt64(id);
            s.WriteUInt16((ushort)record);
            return s;
        }

        public byte[] LoginSuccess(IList<RoleInfo> roles)
        {
            NetSender s = Begin(101);
            DateTime now = DateTime.Now;
            foreach (int v in new[] { 1, 0, now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second })
                s.WriteInt32(v);
            s.WriteInt32(roles.Count);
            foreach (RoleInfo role in roles)
            {
                s.WriteInt32(role.RoleIndex);
                s.WriteInt32(role.RoleFlag);
                s.WriteString(role.RoleName);
                s.WriteString(role.RoleParams ?? string.Empty);
                s.WriteInt32(role.Deleted ? 1 : 0);
                s.WriteDouble(role.DeleteTime);
                s.WriteInt64(role.RoleGuid);
            }
            return End(s);
        }

        public byte[] DeclareProperties(IList<LSPropertyEntry> props)
        {
            NetSender s = Begin(102);
            s.WriteUInt16((ushort)props.Count);
            foreach (LSPropertyEntry p in props)
            {
                s.WriteStringNoLen(p.PropName);
                s.WriteInt8(p.PropType);
            }
            return End(s);
        }

        public byte[] DeclareRecords(IList<LSRecordTableEntry> records)
        {
            NetSender s = Begin(103);
            s.WriteUInt16((ushort)records.Count);
            foreach (LSRecordTableEntry rec in records)
            {
                s.WriteStringNoLen(rec.RecordName);
                s.WriteUInt16((ushort)rec.ColumnCount);
                foreach (byte t in rec.ColumnTypes)
                    s.WriteInt8(t);
            }
            return End(s);
        }

        public byte[] EnterScene(long playerId, int sceneConfig, IList<KeyValuePair<int, object>> props)
        {
            NetSender s = Begin(104);
            s.WriteInt64(playerId);
            s.WriteInt32(sceneConfig);
            WriteProps(s, props);
            return End(s);
        }

        public byte[] AddObject(long id, int config, float[] pos, IList<KeyValuePair<int, object>> props, bool compress)
        {
            NetSender s = Begin(106);
            s.WriteInt64(id);
            s.WriteInt32(config);
            for (int i = 0; i < 4; i++)
                s.WriteFloat(i < pos.Length ? pos[i] : 0f);
            // MoveDest: x, y, z, o, move speed, rotate speed, jump speed, mode (stopped).
            for (int i = 0; i < 4; i++)
                s.WriteFloat(i < pos.Length ? pos[i] : 0f);
            for (int i = 0; i < 3; i++)
                s.WriteFloat(0f);
            s.WriteInt32((int)MotionMode.Stop);
            WriteProps(s, props);
            return End(s, compress);
        }

        public byte[] RemoveObject(long id)
        {
            NetSender s = Begin(107);
            s.WriteInt64(id);
            return End(s);
        }

        public byte[] SetSceneProperties(IList<KeyValuePair<int, object>> props)
        {
            NetSender s = Begin(108);
            WriteProps(s, props);
            return End(s);
        }

        public byte[] SetObjectProperties(ObjectIDTypes type, long id, IList<KeyValuePair<int, object>> props)
        {
            NetSender s = Begin(109);
            s.WriteInt8((byte)type);
            s.WriteInt64(id);
            WriteProps(s, props);
            return End(s);
        }

        public byte[] CreateView(int view, int capacity, int config, IList<KeyValuePair<int, object>> props)
        {
            NetSender s = Begin(110);
            s.WriteUInt16((ushort)view);
            s.WriteUInt16((ushort)capacity);
            s.WriteInt32(config);
            WriteProps(s, props);
            return End(s);
        }

        public byte[] DeleteView(int view)
        {
            NetSender s = Begin(111);
            s.WriteUInt16((ushort)view);
            return End(s);
        }

        public byte[] SetViewProperties(int view, IList<KeyValuePair<int, object>> props)
        {
            NetSender s = Begin(112);
            s.WriteUInt16((ushort)view);
            WriteProps(s, props);
            return End(s);
        }

        public byte[] ViewAdd(int view, int index, int config, IList<KeyValuePair<int, object>> props, bool compress)
        {
            NetSender s = Begin(113);
            s.WriteUInt16((ushort)view);
            s.WriteUInt16((ushort)index);
            s.WriteInt32(config);
            WriteProps(s, props);
            return End(s, compress);
        }

        public byte[] ViewRemove(int view, int index)
        {
            NetSender s = Begin(114);
            s.WriteUInt16((ushort)view);
            s.WriteUInt16((ushort)index);
            return End(s);
        }

        public byte[] ViewChange(int view, int from, int to)
        {
            NetSender s = Begin(115);
            s.WriteUInt16((ushort)view);
            s.WriteUInt16((ushort)from);
            s.WriteUInt16((ushort)to);
            return End(s);
        }

        public byte[] RecordAddRow(ObjectIDTypes type, long id, int record, int row, IList<object[]> rows, bool compress)
        {
            NetSender s = BeginRecord(116, type, id, record);
            s.WriteUInt16((ushort)row);
            s.WriteUInt16((ushort)rows.Count);
            foreach (object[] values in rows)
                foreach (object v in values)
                    WriteValue(s, v);
            return End(s, compress);
        }

        public byte[] RecordRemoveRow(ObjectIDTypes type, long id, int record, int row)
        {
            NetSender s = BeginRecord(117, type, id, record);
            s.WriteUInt16((ushort)row);
            return End(s);
        }

        public byte[] RecordSetValue(ObjectIDTypes type, long id, int record, int row, int col, object value)
        {
            NetSender s = BeginRecord(118, type, id, record);
            s.WriteUInt16(1);
            s.WriteUInt16((ushort)row);
            s.WriteInt8((byte)col);
            WriteValue(s, value);
            return End(s);
        }

        public byte[] RecordClear(ObjectIDTypes type, long id, int record)
        {
            return End(BeginRecord(119, type, id, record));
        }

        // RuleReader.ReadVarlist's tags: top two bits pick number / object id / string / rule
        // record, bit 32 says another value follows, the low five bits the number type or the
        // string's byte length. A rule message (201-211) goes as one rule record after its type.
        public byte[] Custom(IList<object> args, bool compress)
        {
            int type = Convert.ToInt32(args[0]);
            if (type > 200 && type < 212)
                args = new object[] { args[0], RuleRecord(args) };
            NetSender s = Begin(124);
            Values(s, args, 0);
            return End(s, compress);
        }

        // args[from..] as tagged values; returns the end.
        private static int Values(NetSender s, IList<object> args, int from)
        {
            for (int i = from; i < args.Count; i++)
            {
                int more = i < args.Count - 1 ? 32 : 0;
                switch (args[i])
                {
                    case ulong o:
                        WriteObject(s, (long)o, more);
                        break;
                    case byte[] rec:
                        // the record's length in the tag (31: in a word after it), then its bytes
                        s.WriteInt8((byte)(192 | more | Math.Min(rec.Length, 31)));
                        if (rec.Length >= 31)
                            s.WriteUInt16((ushort)rec.Length);
                        foreach (byte b in rec)
                            s.WriteInt8(b);
                        break;
                    case bool b:
                        s.WriteInt8((byte)((b ? (int)MSG_NUMBER_TYPE.MSG_NUMBER_TRUE : (int)MSG_NUMBER_TYPE.MSG_NUMBER_FALSE) | more));
                        break;
                    case long l:
                        s.WriteInt8((byte)((int)MSG_NUMBER_TYPE.MSG_NUMBER_INT64 | more));
                        s.WriteInt64(l);
                        break;
                    case float f:
                        s.WriteInt8((byte)((int)MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT | more));
                        s.WriteFloat(f);
                        break;
                    case double d:
                        s.WriteInt8((byte)((int)MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE | more));
                        s.WriteDouble(d);
                        break;
                    case DranenorPoint p:
                        // x and z (and y) as tenths in a word each, as RuleReader.ReadPoint reads them.
                        s.WriteInt8((byte)((int)(p.y == null ? MSG_NUMBER_TYPE.MSG_NUMBER_XZ : MSG_NUMBER_TYPE.MSG_NUMBER_XYZ) | more));
                        s.WriteUInt16(TypeConvert.FLOAT_TO_WORD(p.x.Value));
                        s.WriteUInt16(TypeConvert.FLOAT_TO_WORD(p.z.Value));
                        if (p.y != null)
                            s.WriteUInt16(TypeConvert.FLOAT_TO_WORD(p.y.Value));
                        break;
                    case string str:
                        byte[] bytes = Encoding.UTF8.GetBytes(str);
                        if (bytes.Length < 31)
                        {
                            s.WriteInt8((byte)(128 | more | bytes.Length));
                            foreach (byte b in bytes)
                                s.WriteInt8(b);
                        }
                        else
                        {
                            s.WriteInt8((byte)(128 | more | 31));
                            s.WriteStringNoLen(str);
                        }
                        break;
                    default:
                        s.WriteInt8((byte)((int)MSG_NUMBER_TYPE.MSG_NUMBER_INT32 | more));
                        s.WriteInt32(Convert.ToInt32(args[i]));
                        break;
                }
            }
            return args.Count;
        }

        // An object id as RuleReader reads it: four bytes each for the low and the high part.
        private static void WriteObject(NetSender s, long id, int more)
        {
            s.WriteInt8((byte)(64 | more | 15));
            s.WriteUInt32((uint)id);
            s.WriteUInt32((uint)(id >> 32));
        }

        // The flat list the rule processor reads (host, rule, detailed/ids/params flags, entry
        // count, params, entries, execute ids, targets) packed as RuleReader's rule record. As in
        // the flat list, a params list runs to the end of the args.
        private static byte[] RuleRecord(IList<object> a)
        {
            NetSender s = new NetSender();
            WriteObject(s, Convert.ToInt64(a[1]), 0);
            s.WriteInt8((byte)MSG_NUMBER_TYPE.MSG_NUMBER_INT32);
            s.WriteInt32(Convert.ToInt32(a[2]));
            bool detailed = (bool)a[3], ids = (bool)a[4], param = (bool)a[5];
            int count = Convert.ToInt32(a[6]), i = 7;
            s.WriteInt8((byte)((detailed ? 128 : 0) | (ids ? 64 : 0) | (param ? 32 : 0) | count));
            if (param)
                i = Values(s, a, i);
            if (count > 0)
                i = Entries(s, a, i, count);
            if (ids && i < a.Count)
            {
                int n = Convert.ToInt32(a[i++]);
                s.WriteInt8((byte)n);
                for (; n > 0; n--)
                    s.WriteUInt16((ushort)Convert.ToInt32(a[i++]));
            }
            while (i < a.Count)
            {
                WriteObject(s, Convert.ToInt64(a[i++]), 0);
                if (!detailed)
                    continue;
                bool fromTo = (bool)a[i++], hurt = (bool)a[i++], host = (bool)a[i++];
                // damage as INT32, or code 7: no damage
                int flags = (fromTo ? 8 : 0) | (host ? 16 : 0) | (hurt ? (int)MSG_DAMAGE_TYPE.MSG_DAMAGE_INT32 : 7);
                if (hurt)
                    flags |= ((bool)a[i++] ? 128 : 0) | ((bool)a[i++] ? 64 : 0) | ((bool)a[i++] ? 32 : 0);
                s.WriteInt8((byte)flags);
                if (hurt)
                    s.WriteInt32(Convert.ToInt32(a[i++]));
                if (host)
                {
                    int n = Convert.ToInt32(a[i++]);
                    s.WriteInt8((byte)n);
                    i = Entries(s, a, i, n);
                }
            }
            return Unescape(End(s));
        }

        // Message entries (custom flag, code, params): a byte of the flags, then each code as a word
        // and its params. Only the last entry can have params (they run to the end).
        private static int Entries(NetSender s, IList<object> a, int i, int count)
        {
            int bits = 0;
            for (int k = 0; k < count; k++)
                bits |= (bool)a[i + 2 * k] ? 1 << k : 0;
            s.WriteInt8((byte)bits);
            for (int k = 0; k < count; k++)
            {
                bool custom = (bool)a[i++];
                s.WriteUInt16((ushort)Convert.ToInt32(a[i++]));
                if (custom)
                    i = Values(s, a, i);
            }
            return i;
        }

        public byte[] ErrorCode(int code)
        {
            NetSender s = Begin(136);
            s.WriteInt32(code);
            return End(s);
        }

        public byte[] Relocate(long id, float[] pos)
        {
            NetSender s = Begin(125);
            s.WriteInt64(id);
            for (int i = 0; i < 4; i++)
                s.WriteFloat(pos[i]);
            return End(s);
        }

        // Each move: object id, then MoveDest (x, y, z, o, move/rotate/jump speed, mode).
        public byte[] Move(IList<object[]> moves, bool multi, bool compress)
        {
            NetSender s = Begin(multi ? 127 : 126);
            if (multi)
                s.WriteUInt16((ushort)moves.Count);
            foreach (object[] move in moves)
            {
                s.WriteInt64((long)move[0]);
                float[] dest = (float[])move[1];
                for (int i = 0; i < 4; i++)
                    s.WriteFloat(dest[i]);
                for (int i = 0; i < 3; i++)
                    s.WriteFloat(0f);
                s.WriteInt32((int)(MotionMode)move[2]);
            }
            return End(s, multi && compress);
        }
    }
}
