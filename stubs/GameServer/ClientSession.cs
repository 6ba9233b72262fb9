// The stand-in game server: one connected client. Login answers the account's role list; create,
// delete and choose work on it; choose declares the tables, sends the views and EnterScene, and
// the client's ready then brings the scene's records, the player, its records and the other objects. Custom
// messages: the server-time query is answered, GM text is run (RunGm), logout answers the role list,
// a chat message is echoed to the sender on its channel, a weapon switch sets ActiveWeapon; other messages named in world.json's
// "answers" are answered with that push list.
// A role stays in the world until its logout: the account's next login answers the role list and
// puts that role back in the world (the client's reconnect after a drop).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json;
using RenteRen;

namespace StandInServer
{
    public class ClientSession
    {
        /// <summary>Error codes the server sends (the client shows language key "error_{code}").</summary>
        public const int ERROR_ROLE_NAME_TAKEN = 10001;
        public const int ERROR_ROLE_NOT_FOUND = 10002;
        public const int ERROR_UNKNOWN_GM = 10003;

        private readonly Server m_server;
        private readonly Socket m_socket;
        private readonly IServerWire m_wire;
        private readonly int m_no;
        private readonly object m_sendLock = new object();
        private string m_account;
        private RoleInfo m_role;
        private bool m_waitingReady;

        public ClientSession(Server server, Socket socket, int no, IServerWire wire)
        {
            m_server = server;
            m_socket = socket;
            m_no = no;
            m_wire = wire;
        }

        private World World
        {
            get { return m_server.World; }
        }

        private long PlayerId
        {
            get { return World.Root.GetProperty("player").GetProperty("id").GetInt64(); }
        }

        private void Log(string text)
        {
            m_server.Log(string.Format("[client {0}{1}] {2}", m_no, m_account == null ? "" : " " + m_account, text));
        }

        public void Run()
        {
            Log("connected");
            byte[] buf = new byte[4096];
            try
            {
                while (true)
                {
                    int n = m_socket.Receive(buf);
                    if (n <= 0)
                        break;
                    foreach (ClientMessage msg in m_wire.Feed(buf, n))
                    {
                        Log("<- " + msg.Text);
                        try
                        {
                            Handle(msg);
                        }
                        catch (Exception e)
                        {
                            Log("error handling " + msg.Kind + ": " + e.Message);
                        }
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            Log("disconnected");
            m_server.Remove(this);
            m_socket.Close();
        }

        /// <summary>Closes the connection (GM "drop"): the client sees the server go away.</summary>
        public void Drop()
        {
            try
            {
                m_socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            m_socket.Close();
        }

        private void Send(string what, byte[] frame)
        {
            lock (m_sendLock)
            {
                try
                {
                    m_socket.Send(frame);
                    Log("-> " + what);
                }
                catch (Exception e)
                {
                    Log("send failed (" + what + "): " + e.Message);
                }
            }
        }

        private void Handle(ClientMessage msg)
        {
            switch (msg.Kind)
            {
                // The password in msg.Password is never read here, so any account name logs in and
                // gets its role list; the game's own server checks the login first.
                case ClientKind.Login:
                    m_account = msg.Account;
                    SendRoles();
                    string inWorld = m_server.InWorld(m_account, null);
                    if (inWorld != null)
                        ChooseRole(inWorld);
                    break;
                case ClientKind.CreateRole:
                    CreateRole(msg);
                    break;
                case ClientKind.DeleteRole:
                    List<RoleInfo> roles = m_server.Roles(m_account);
                    lock (roles)
                        roles.RemoveAll(r => r.RoleName == msg.Name);
                    m_server.Save();
                    SendRoles();
                    break;
                case ClientKind.ChooseRole:
                    ChooseRole(msg.Name);
                    break;
                case ClientKind.Ready:
                    if (m_waitingReady)
                        SendSceneContents();
                    break;
                case ClientKind.Custom:
                    Custom(msg.Args);
                    break;
            }
        }

        private void SendRoles()
        {
            List<RoleInfo> roles = m_server.Roles(m_account);
            lock (roles)
                Send(string.Format("LoginSuccess roles=[{0}]", string.Join(", ", roles.Select(r => r.RoleName))), m_wire.LoginSuccess(roles));
        }

        private void CreateRole(ClientMessage msg)
        {
            List<RoleInfo> roles = m_server.Roles(m_account);
            lock (roles)
            {
                if (string.IsNullOrEmpty(msg.Name) || roles.Any(r => r.RoleName == msg.Name))
                {
                    Send("ServerErrorCode " + ERROR_ROLE_NAME_TAKEN, m_wire.ErrorCode(ERROR_ROLE_NAME_TAKEN));
                    return;
                }
                int index = msg.Slot >= 0 ? msg.Slot : (roles.Count == 0 ? 0 : roles.Max(r => r.RoleIndex) + 1);
                roles.Add(new RoleInfo
                {
                    RoleIndex = index,
                    RoleName = msg.Name,
                    // The create arguments (config id, photo id), comma-separated.
                    RoleParams = string.Join(",", msg.Args),
                    RoleGuid = m_server.NextGuid(),
                });
            }
            m_server.Save();
            SendRoles();
        }

        private void ChooseRole(string name)
        {
            List<RoleInfo> roles = m_server.Roles(m_account);
            lock (roles)
                m_role = roles.FirstOrDefault(r => r.RoleName == name);
            if (m_role == null)
            {
                Send("ServerErrorCode " + ERROR_ROLE_NOT_FOUND, m_wire.ErrorCode(ERROR_ROLE_NOT_FOUND));
                return;
            }
            m_server.InWorld(m_account, m_role.RoleName);
            Send(string.Format("DeclarePropertyTable ({0})", World.Properties.Count), m_wire.DeclareProperties(World.Properties));
            Send(string.Format("DeclareRecordTable ({0})", World.Records.Count), m_wire.DeclareRecords(World.Records));
            JsonElement views;
            if (World.Root.TryGetProperty("views", out views))
                foreach (JsonElement view in views.EnumerateArray())
                    CreateView(view);
            EnterScene(World.Root.GetProperty("scene").GetProperty("config").GetInt32());
        }

        // The scene's properties: the op's own, else world.json's "scene" props.
        private void EnterScene(int sceneConfig, JsonElement props = default(JsonElement))
        {
            if (props.ValueKind != JsonValueKind.Object)
                World.Root.GetProperty("scene").TryGetProperty("props", out props);
            Send(string.Format("EnterScene scene={0} player={1}", sceneConfig, PlayerId), m_wire.EnterScene(PlayerId, sceneConfig, World.Props(props)));
            m_waitingReady = true;
            // "contentsAfterReady": false sends the scene's contents at once instead.
            JsonElement afterReady;
            if (World.Root.TryGetProperty("contentsAfterReady", out afterReady) && !afterReady.GetBoolean())
                SendSceneContents();
        }

        // After the client's ready: the scene's records, the player (named after the chosen role),
        // its records, the other objects.
        private void SendSceneContents()
        {
            m_waitingReady = false;
            SendRecords(World.Root.GetProperty("scene"), ObjectIDTypes.Scene, 0);
            JsonElement player = World.Root.GetProperty("player");
            AddObject(player, "Name", m_role.RoleName);
            SendRecords(player, ObjectIDTypes.SceneObject, PlayerId);
            JsonElement objects;
            if (World.Root.TryGetProperty("objects", out objects))
                foreach (JsonElement obj in objects.EnumerateArray())
                    AddObject(obj);
        }

        // The "records" of a world.json object ({name: rows}), each added from row 0.
        private void SendRecords(JsonElement owner, ObjectIDTypes type, long id)
        {
            JsonElement records;
            if (owner.TryGetProperty("records", out records))
                foreach (JsonProperty rec in records.EnumerateObject())
                {
                    List<object[]> rows = World.Rows(rec.Name, rec.Value);
                    Send(string.Format("RecordAddRow {0} rows={1}", rec.Name, rows.Count),
                        m_wire.RecordAddRow(type, id, World.RecordIndex(rec.Name), 0, rows, false));
                }
        }

        private void AddObject(JsonElement obj, params object[] extra)
        {
            long id = obj.GetProperty("id").GetInt64();
            int config = obj.GetProperty("config").GetInt32();
            JsonElement props;
            obj.TryGetProperty("props", out props);
            Send(string.Format("AddSceneObject id={0} config={1}", id, config),
                m_wire.AddObject(id, config, World.Position(obj), World.Props(props, extra), Flag(obj, "compress")));
        }

        private void CreateView(JsonElement view)
        {
            int id = ViewId(view.GetProperty("view"));
            JsonElement props, items;
            view.TryGetProperty("props", out props);
            Send("CreateView " + id, m_wire.CreateView(id, view.GetProperty("capacity").GetInt32(), Int(view, "config"), World.Props(props)));
            if (view.TryGetProperty("items", out items))
                foreach (JsonElement item in items.EnumerateArray())
                    ViewAdd(id, item);
        }

        private void ViewAdd(int view, JsonElement item)
        {
            JsonElement props;
            item.TryGetProperty("props", out props);
            int index = item.GetProperty("index").GetInt32();
            Send(string.Format("ViewAdd view={0} index={1} config={2}", view, index, Int(item, "config")),
                m_wire.ViewAdd(view, index, Int(item, "config"), World.Props(props), Flag(item, "compress")));
        }

        private static int ViewId(JsonElement v)
        {
            return v.ValueKind == JsonValueKind.String ? (int)Enum.Parse(typeof(E_VIEW_ID_DEF), v.GetString()) : v.GetInt32();
        }

        private static int Int(JsonElement obj, string name, int defaultValue = 0)
        {
            JsonElement v;
            return obj.TryGetProperty(name, out v) ? v.GetInt32() : defaultValue;
        }

        private static bool Flag(JsonElement obj, string name)
        {
            JsonElement v;
            return obj.TryGetProperty(name, out v) && v.GetBoolean();
        }

        private void Custom(List<object> args)
        {
            if (args.Count == 0)
                return;
            switch ((CLIENT_CUSTOM_MESSAGE_ENUM)Convert.ToInt32(args[0]))
            {
                case CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUERY_SERVER_TIME:
                    // ServerTimeManager reads the echoed client time, then the server time (ms).
                    long clientTime = args.Count > 1 ? Convert.ToInt64(args[1]) : 0;
                    long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    SendCustom(new List<object> { (int)SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SEND_SERVER_TIME, clientTime, now }, false);
                    break;
                case CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GM:
                    RunGm(args.Count > 1 ? Convert.ToString(args[1]) : string.Empty);
                    break;
                case CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CHAT:
                    // Plain echo: the text comes back on the sender's channel, said by the sender.
                    if (m_role != null && args.Count > 2)
                        SendCustom(new List<object> { (int)SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHAT, Convert.ToInt32(args[1]), m_role.RoleName, Convert.ToString(args[2]), 0 }, false);
                    break;
                case CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CHANGE_WEAPONE:
                    // The weapon switch: the player's ActiveWeapon becomes the asked equip slot.
                    if (m_role != null && args.Count > 1)
                        RunOp(JsonSerializer.SerializeToElement(new { op = "props", props = new { ActiveWeapon = Convert.ToInt32(args[1]) } }));
                    break;
                case CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_LOGOUT:
                    m_role = null;
                    m_server.InWorld(m_account, null);
                    m_waitingReady = false;
                    SendRoles();
                    break;
                default:
                    // world.json's "answers": a client message name -> the push list answering it.
                    JsonElement answers, push;
                    string msgName = ((CLIENT_CUSTOM_MESSAGE_ENUM)Convert.ToInt32(args[0])).ToString();
                    if (World.Root.TryGetProperty("answers", out answers) && answers.TryGetProperty(msgName, out push))
                        RunGm("push " + push.GetString());
                    break;
            }
        }

        private void SendCustom(List<object> args, bool compress)
        {
            int type = Convert.ToInt32(args[0]);
            string name = Enum.IsDefined(typeof(SERVER_CUSTOM_MESSAGE_ENUM), type) ? ((SERVER_CUSTOM_MESSAGE_ENUM)type).ToString() : type.ToString();
            Send(string.Format("ServerCustom {0}({1})", name, LSServerWire.Show(args.Skip(1))), m_wire.Custom(args, compress));
        }

        /// <summary>GM text: "push &lt;name&gt;" sends world.json's list of that name, "drop"
        /// closes the connection.</summary>
        public void RunGm(string text)
        {
            string[] words = text.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0] : string.Empty;
            JsonElement pushes, list;
            if (verb == "push" && words.Length == 2 && World.Root.TryGetProperty("pushes", out pushes) && pushes.TryGetProperty(words[1].Trim(), out list))
            {
                Log("GM push " + words[1].Trim());
                foreach (JsonElement op in list.EnumerateArray())
                    RunOp(op);
            }
            else if (verb == "drop")
            {
                Log("GM drop");
                Drop();
            }
            else
            {
                Log("GM not understood: " + text);
                Send("ServerErrorCode " + ERROR_UNKNOWN_GM, m_wire.ErrorCode(ERROR_UNKNOWN_GM));
            }
        }

        // One message of a push list; see world.json's "pushes" for each op's fields.
        private void RunOp(JsonElement op)
        {
            string name = op.GetProperty("op").GetString();
            JsonElement props;
            op.TryGetProperty("props", out props);
            switch (name)
            {
                case "custom":
                    JsonElement type = op.GetProperty("type");
                    List<object> args = new List<object>
                    {
                        type.ValueKind == JsonValueKind.String ? (int)Enum.Parse(typeof(SERVER_CUSTOM_MESSAGE_ENUM), type.GetString()) : type.GetInt32()
                    };
                    JsonElement values;
                    if (op.TryGetProperty("args", out values))
                        foreach (JsonElement v in values.EnumerateArray())
                            args.Add(v.ValueKind == JsonValueKind.Object && v.TryGetProperty("role", out _) ? m_role.RoleName : World.Arg(v));
                    SendCustom(args, Flag(op, "compress"));
                    break;
                case "error":
                    Send("ServerErrorCode " + Int(op, "code"), m_wire.ErrorCode(Int(op, "code")));
                    break;
                case "props":
                    ObjectIDTypes idType;
                    long id = Target(op, out idType);
                    if (idType == ObjectIDTypes.Scene)
                        Send("SetSceneProperty", m_wire.SetSceneProperties(World.Props(props)));
                    else if (idType == ObjectIDTypes.View)
                        Send("SetViewProperty " + id, m_wire.SetViewProperties((int)id, World.Props(props)));
                    else
                        Send(string.Format("SetObjectProperty {0} {1}", idType, id), m_wire.SetObjectProperties(idType, id, World.Props(props)));
                    break;
                case "add":
                    AddObject(op);
                    break;
                case "remove":
                    Send("RemoveSceneObject " + op.GetProperty("id").GetInt64(), m_wire.RemoveObject(op.GetProperty("id").GetInt64()));
                    break;
                case "createView":
                    CreateView(op);
                    break;
                case "deleteView":
                    Send("DeleteView", m_wire.DeleteView(ViewId(op.GetProperty("view"))));
                    break;
                case "viewAdd":
                    ViewAdd(ViewId(op.GetProperty("view")), op);
                    break;
                case "viewRemove":
                    Send("ViewRemove", m_wire.ViewRemove(ViewId(op.GetProperty("view")), Int(op, "index")));
                    break;
                case "viewChange":
                    Send("ViewChange", m_wire.ViewChange(ViewId(op.GetProperty("view")), Int(op, "from"), Int(op, "to")));
                    break;
                case "addRow":
                case "removeRow":
                case "setValue":
                case "clearRecord":
                    RecordOp(name, op);
                    break;
                case "enter":
                    EnterScene(op.GetProperty("config").GetInt32(), props);
                    break;
                case "drop":
                    Drop();
                    break;
                case "relocate":
                    Send("Relocate " + op.GetProperty("id").GetInt64(), m_wire.Relocate(op.GetProperty("id").GetInt64(), World.Position(op)));
                    break;
                case "move":
                case "multiMove":
                    List<object[]> moves = new List<object[]>();
                    foreach (JsonElement move in name == "move" ? new[] { op } : op.GetProperty("moves").EnumerateArray().ToArray())
                    {
                        JsonElement mode;
                        moves.Add(new object[] { move.GetProperty("id").GetInt64(), World.Position(move),
                            move.TryGetProperty("mode", out mode) ? (MotionMode)Enum.Parse(typeof(MotionMode), mode.GetString()) : MotionMode.Move });
                    }
                    Send(string.Format("{0} {1}", name == "move" ? "Move" : "MultiMove", string.Join(" ", moves.Select(m => m[0]))), m_wire.Move(moves, name != "move", Flag(op, "compress")));
                    break;
                default:
                    Log("unknown op in world.json: " + name);
                    break;
            }
        }

        private void RecordOp(string name, JsonElement op)
        {
            ObjectIDTypes idType;
            long id = Target(op, out idType);
            string record = op.GetProperty("record").GetString();
            int rec = World.RecordIndex(record);
            string what = string.Format("{0} {1} {2} {3}", name, idType, id, record);
            switch (name)
            {
                case "addRow":
                    Send(what, m_wire.RecordAddRow(idType, id, rec, Int(op, "row"), World.Rows(record, op.GetProperty("rows")), Flag(op, "compress")));
                    break;
                case "removeRow":
                    Send(what, m_wire.RecordRemoveRow(idType, id, rec, Int(op, "row")));
                    break;
                case "setValue":
                    int col = Int(op, "col");
                    Send(what, m_wire.RecordSetValue(idType, id, rec, Int(op, "row"), col, World.Cell(record, col, op.GetProperty("value"))));
                    break;
                default:
                    Send(what, m_wire.RecordClear(idType, id, rec));
                    break;
            }
        }

        // "target": "player" (the default), "scene", an object id, or {"view": v} / {"view": v, "index": i}.
        private long Target(JsonElement op, out ObjectIDTypes type)
        {
            JsonElement t;
            type = ObjectIDTypes.SceneObject;
            if (!op.TryGetProperty("target", out t) || (t.ValueKind == JsonValueKind.String && t.GetString() == "player"))
                return PlayerId;
            if (t.ValueKind == JsonValueKind.String && t.GetString() == "scene")
            {
                type = ObjectIDTypes.Scene;
                return 0;
            }
            if (t.ValueKind == JsonValueKind.Object)
            {
                int view = ViewId(t.GetProperty("view"));
                JsonElement index;
                if (t.TryGetProperty("index", out index))
                {
                    type = ObjectIDTypes.ViewObject;
                    return ((long)index.GetInt32() << 32) | (uint)view;
                }
                type = ObjectIDTypes.View;
                return view;
            }
            return t.GetInt64();
        }
    }
}
