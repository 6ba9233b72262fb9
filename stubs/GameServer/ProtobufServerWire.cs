// The stand-in game server: the Protobuf protocol, with the client's RenteRen messages. A frame is
// a 5-byte header, the body's length (Int32, little-endian) and a message id, then the body. The
// id of each message is the LS opcode of the same message (LoginSuccessMsg 101, ServerCustomMsg
// 124, ...; client requests: login 1, create role 2, delete role 3, choose role 4, ready 6,
// custom 7), so both protocols share one numbering. The client's request classes are looked up
// by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Protobuf;
using RenteRen;

namespace StandInServer
{
    public class ProtobufServerWire : IServerWire
    {
        public const int HEADER = 5;

        private readonly MemoryStream m_buffer = new MemoryStream();

        public List<ClientMessage> Feed(byte[] buf, int count)
        {
            List<ClientMessage> result = new List<ClientMessage>();
            m_buffer.Write(buf, 0, count);
            byte[] data = m_buffer.GetBuffer();
            int length = (int)m_buffer.Length;
            int pos = 0;
            while (length - pos >= HEADER)
            {
                int bodyLength = BitConverter.ToInt32(data, pos);
                if (length - pos - HEADER < bodyLength)
                    break;
                byte[] body = new byte[bodyLength];
                Array.Copy(data, pos + HEADER, body, 0, bodyLength);
                result.Add(Decode(data[pos + 4], body));
                pos += HEADER + bodyLength;
            }
            byte[] rest = new byte[length - pos];
            Array.Copy(data, pos, rest, 0, rest.Length);
            m_buffer.SetLength(0);
            m_buffer.Write(rest, 0, rest.Length);
            return result;
        }

        private static readonly Dictionary<int, string> Requests = new Dictionary<int, string>
        {
            { 1, "LoginRequestMsg" }, { 2, "CreateRoleRequestMsg" }, { 3, "DeleteRoleRequestMsg" },
            { 4, "ChooseRoleRequestMsg" }, { 6, "ClientReadyMsg" }, { 7, "ClientCustomMsg" },
        };

        private static object Get(IMessage msg, string property)
        {
            return msg.GetType().GetProperty(property).GetValue(msg);
        }

        private static ClientMessage Decode(int id, byte[] body)
        {
            ClientMessage msg = new ClientMessage { Kind = ClientKind.Unknown };
            string name;
            Type type = Requests.TryGetValue(id, out name) ? typeof(LoginSuccessMsg).Assembly.GetType("RenteRen." + name) : null;
            if (type == null)
            {
                msg.Text = string.Format("UNKNOWN id={0} ({1}) bytes={2}", id, name == null ? "no such request" : name + " is not in the build", BitConverter.ToString(body));
                return msg;
            }
            try
            {
                IMessage m = ((MessageParser)type.GetProperty("Parser").GetValue(null)).ParseFrom(body);
                switch (id)
                {
                    case 1:
                        msg.Kind = ClientKind.Login;
                        msg.Account = (string)Get(m, "Account");
                        msg.Password = (string)Get(m, "AccountToken");
                        msg.Text = string.Format("LOGIN account=\"{0}\" token=({1} chars)", msg.Account, msg.Password.Length);
                        break;
                    case 2:
                        msg.Kind = ClientKind.CreateRole;
                        msg.Slot = (int)Get(m, "RoleIndex");
                        msg.Name = (string)Get(m, "RoleName");
                        AddArgs((VarList)Get(m, "CustomArgs"), msg.Args);
                        msg.Text = string.Format("CREATE_ROLE slot={0} name=\"{1}\" args=({2})", msg.Slot, msg.Name, LSServerWire.Show(msg.Args));
                        break;
                    case 3:
                        msg.Kind = ClientKind.DeleteRole;
                        msg.Name = (string)Get(m, "Name");
                        msg.Text = string.Format("DELETE_ROLE name=\"{0}\"", msg.Name);
                        break;
                    case 4:
                        msg.Kind = ClientKind.ChooseRole;
                        msg.Name = (string)Get(m, "Name");
                        msg.Text = string.Format("CHOOSE_ROLE name=\"{0}\"", msg.Name);
                        break;
                    case 6:
                        msg.Kind = ClientKind.Ready;
                        msg.Text = "READY";
                        break;
                    case 7:
                        msg.Kind = ClientKind.Custom;
                        AddArgs((VarList)Get(m, "CustomArgs"), msg.Args);
                        msg.Text = LSServerWire.ShowCustom(msg.Args);
                        break;
                }
            }
            catch (Exception e)
            {
                msg.Kind = ClientKind.Unknown;
                msg.Text = string.Format("BAD {0} ({1}) bytes={2}", name, e.Message, BitConverter.ToString(body));
            }
            return msg;
        }

        private static void AddArgs(VarList list, List<object> args)
        {
            if (list != null)
                foreach (VarListItem item in list.Args)
                    args.Add(item.ToObject());
        }

        private static byte[] Frame(int id, IMessage msg)
        {
            byte[] body = msg.ToByteArray();
            byte[] frame = new byte[HEADER + body.Length];
            BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
            frame[4] = (byte)id;
            body.CopyTo(frame, HEADER);
            return frame;
        }

        private static VarListDataTypes PBType(byte lsType)
        {
            switch ((SC_DATA_TYPE_ENUM)lsType)
            {
                case SC_DATA_TYPE_ENUM.SC_TYPE_BYTE: return VarListDataTypes.Byte;
                case SC_DATA_TYPE_ENUM.SC_TYPE_WORD: return VarListDataTypes.Word;
                case SC_DATA_TYPE_ENUM.SC_TYPE_DWORD: return VarListDataTypes.Dword;
                case SC_DATA_TYPE_ENUM.SC_TYPE_QWORD: return VarListDataTypes.Qword;
                case SC_DATA_TYPE_ENUM.SC_TYPE_OBJECT: return VarListDataTypes.Object;
                case SC_DATA_TYPE_ENUM.SC_TYPE_FLOAT: return VarListDataTypes.Float;
                case SC_DATA_TYPE_ENUM.SC_TYPE_DOUBLE: return VarListDataTypes.Double;
                case SC_DATA_TYPE_ENUM.SC_TYPE_STRING: return VarListDataTypes.String;
                default: return VarListDataTypes.Unknown;
            }
        }

        // The VarData field VarListUtil.ToObject reads for the declared type.
        private static VarData Data(object v)
        {
            switch (v)
            {
                case long l: return new VarData { Int64Val = l };
                case float f: return new VarData { FloatVal = f };
                case double d: return new VarData { DoubleVal = d };
                case string s: return new VarData { StringVal = s };
                default: return new VarData { IntVal = Convert.ToInt32(v) };
            }
        }

        private static IEnumerable<SetPropertyEntry> Props(IList<KeyValuePair<int, object>> props)
        {
            return props.Select(p => new SetPropertyEntry { PropIndex = p.Key, PropValue = Data(p.Value) });
        }

        private static RecordOpTarget Target(ObjectIDTypes type, long id, int record)
        {
            return new RecordOpTarget { ObjIdType = type, ObjId = id, RecordIndex = record };
        }

        public byte[] LoginSuccess(IList<global::RoleInfo> roles)
        {
            DateTime now = DateTime.Now;
            LoginSuccessMsg msg = new LoginSuccessMsg { IsFree = true, Year = now.Year, Month = now.Month, Day = now.Day, Hour = now.Hour, Minute = now.Minute, Second = now.Second };
            foreach (global::RoleInfo r in roles)
                msg.Roles.Add(new RenteRen.RoleInfo { RoleIndex = r.RoleIndex, RoleFlag = r.RoleFlag, RoleName = r.RoleName, RoleParams = r.RoleParams ?? string.Empty, Deleted = r.Deleted, DeleteTime = r.DeleteTime, RoleGuid = r.RoleGuid });
            return Frame(101, msg);
        }

        public byte[] DeclareProperties(IList<LSPropertyEntry> props)
        {
            DeclareProperyTableMsg msg = new DeclareProperyTableMsg();
            foreach (LSPropertyEntry p in props)
                msg.PropTable.Add(new DeclarePropertyEntry { PropName = p.PropName, PropType = PBType(p.PropType) });
            return Frame(102, msg);
        }

        public byte[] DeclareRecords(IList<LSRecordTableEntry> records)
        {
            DeclareRecordTableMsg msg = new DeclareRecordTableMsg();
            foreach (LSRecordTableEntry r in records)
            {
                DeclareRecordTableEntry entry = new DeclareRecordTableEntry { RecordName = r.RecordName, Columns = r.ColumnCount };
                entry.ColTypes.AddRange(r.ColumnTypes.Select(PBType));
                msg.RecordTables.Add(entry);
            }
            return Frame(103, msg);
        }

        public byte[] EnterScene(long playerId, int sceneConfig, IList<KeyValuePair<int, object>> props)
        {
            EnterSceneMsg msg = new EnterSceneMsg { ObjId = playerId, SceneCfgId = sceneConfig };
            msg.ObjProps.AddRange(Props(props));
            return Frame(104, msg);
        }

        public byte[] AddObject(long id, int config, float[] pos, IList<KeyValuePair<int, object>> props, bool compress)
        {
            AddSceneObjectMsg msg = new AddSceneObjectMsg
            {
                ObjId = id,
                ObjCfgId = config,
                Position = new Position { X = pos[0], Y = pos[1], Z = pos[2], O = pos[3] },
                Dest = new MoveDest { X = pos[0], Y = pos[1], Z = pos[2], O = pos[3], Mode = MotionMode.Stop },
            };
            msg.ObjProps.AddRange(Props(props));
            return Frame(106, msg);
        }

        public byte[] RemoveObject(long id)
        {
            return Frame(107, new RemoveSceneObjectMsg { ObjId = id });
        }

        public byte[] SetSceneProperties(IList<KeyValuePair<int, object>> props)
        {
            SetScenePropertyMsg msg = new SetScenePropertyMsg();
            msg.ObjProps.AddRange(Props(props));
            return Frame(108, msg);
        }

        public byte[] SetObjectProperties(ObjectIDTypes type, long id, IList<KeyValuePair<int, object>> props)
        {
            SetObjectPropertyMsg msg = new SetObjectPropertyMsg { ObjIdType = type, SetPropInfo = new SetObjectPropEntry { ObjId = id } };
            msg.SetPropInfo.ObjProps.AddRange(Props(props));
            return Frame(109, msg);
        }

        public byte[] CreateView(int view, int capacity, int config, IList<KeyValuePair<int, object>> props)
        {
            CreateViewMsg msg = new CreateViewMsg { ViewId = view, Capacity = capacity, ObjCfgId = config };
            msg.ObjProps.AddRange(Props(props));
            return Frame(110, msg);
        }

        public byte[] DeleteView(int view)
        {
            return Frame(111, new DeleteViewMsg { ViewId = view });
        }

        public byte[] SetViewProperties(int view, IList<KeyValuePair<int, object>> props)
        {
            SetViewProperyMsg msg = new SetViewProperyMsg { ViewId = view };
            msg.ObjProps.AddRange(Props(props));
            return Frame(112, msg);
        }

        public byte[] ViewAdd(int view, int index, int config, IList<KeyValuePair<int, object>> props, bool compress)
        {
            ViewAddMsg msg = new ViewAddMsg { ViewId = view, ObjIndex = index, ConfigId = config };
            msg.ObjProps.AddRange(Props(props));
            return Frame(113, msg);
        }

        public byte[] ViewRemove(int view, int index)
        {
            return Frame(114, new ViewRemoveMsg { ViewId = view, ObjIndex = index });
        }

        public byte[] ViewChange(int view, int from, int to)
        {
            return Frame(115, new ViewChangeMsg { ViewId = view, OldObjIndex = from, NewObjIndex = to });
        }

        public byte[] RecordAddRow(ObjectIDTypes type, long id, int record, int row, IList<object[]> rows, bool compress)
        {
            RecordAddRowMsg msg = new RecordAddRowMsg { Record = Target(type, id, record), Row = row, RowCount = rows.Count, Data = new VarDataList() };
            foreach (object[] values in rows)
                msg.Data.Args.AddRange(values.Select(Data));
            return Frame(116, msg);
        }

        public byte[] RecordRemoveRow(ObjectIDTypes type, long id, int record, int row)
        {
            return Frame(117, new RecordRemoveRowMsg { Record = Target(type, id, record), Row = row });
        }

        public byte[] RecordSetValue(ObjectIDTypes type, long id, int record, int row, int col, object value)
        {
            RecordSetValueMsg msg = new RecordSetValueMsg { Record = Target(type, id, record) };
            msg.Data.Add(new SetRecordEntry { Row = row, Column = col, PropValue = Data(value) });
            return Frame(118, msg);
        }

        public byte[] RecordClear(ObjectIDTypes type, long id, int record)
        {
            return Frame(119, new RecordClearMsg { Record = Target(type, id, record) });
        }

        public byte[] Custom(IList<object> args, bool compress)
        {
            ServerCustomMsg msg = new ServerCustomMsg { CustomArgs = new VarList() };
            foreach (object arg in args)
                VarListUtil.WriteArg(msg.CustomArgs, arg);
            return Frame(124, msg);
        }

        public byte[] ErrorCode(int code)
        {
            return Frame(136, new ServerErrorCodeMsg { ErrorCode = code });
        }

        public byte[] Relocate(long id, float[] pos)
        {
            return Frame(125, new RelocateMsg { ObjId = id, Position = new Position { X = pos[0], Y = pos[1], Z = pos[2], O = pos[3] } });
        }

        public byte[] Move(IList<object[]> moves, bool multi, bool compress)
        {
            MultiMoveMsg msg = new MultiMoveMsg();
            foreach (object[] move in moves)
            {
                float[] dest = (float[])move[1];
                msg.MoveMsgs.Add(new MoveMsg { ObjId = (long)move[0], Dest = new MoveDest { X = dest[0], Y = dest[1], Z = dest[2], O = dest[3], Mode = (MotionMode)move[2] } });
            }
            return multi ? Frame(127, msg) : Frame(126, msg.MoveMsgs[0]);
        }
    }
}
