/*
 * Feeds Protobuf frames to PBProtocolAdapter and to GameSocket and checks the game events they
 * raise. Framed serializes messages into one byte stream. Collect registers a single callback for
 * a set of event types and returns the first argument of each call in arrival order. FrameUntil
 * drives frames until a condition holds, and fails the case otherwise. The adapter tests hand
 * bytes straight to FeedData, the socket test acts as the server through a TcpListener on the
 * loopback address, and ProtobufLoginTests runs the whole login on a StandInServer in Protobuf
 * mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Google.Protobuf;
using RenteRen;

// The Protobuf protocol: the adapter's framing (5-byte header: body length, id; then the body) and GameSocket in
// Protobuf mode.
[Collection("Config")]
public class ProtobufTests
{
    /// <summary>
    /// Runs before each case, since xUnit builds a new instance per case.
    /// </summary>
    public ProtobufTests()
    {
        MonoBehaviourSingleton<GameEventManager>.CreateInstance();
    }

    private static void FrameUntil(Func<bool> done)
    {
        // At most 500 frames of 0.02 s. The 5 ms sleep between frames gives work outside the frame
        // loop, such as socket reads, real time to progress, and the final assert fails the case
        // on timeout.
        for (int i = 0; i < 500 && !done(); i++)
        {
            StandIn.Player.Frame(0.02f);
            if (!done()) System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    private static byte[] Framed(params IMessage[] msgs)
    {
        var adapter = new PBProtocolAdapter();
        var all = new MemoryStream();
        foreach (IMessage m in msgs)
        {
            // Sized for the body plus HEADER_SIZE. Serialize returns how many bytes it wrote, and
            // only those are appended.
            byte[] buf = new byte[m.CalculateSize() + PBProtocolAdapter.HEADER_SIZE];
            all.Write(buf, 0, adapter.Serialize(buf, m));
        }
        return all.ToArray();
    }

    // Collects the messages raised for the given events while body runs.
    private static List<object> Collect(GameEventTypes[] types, Action<List<object>> body)
    {
        var got = new List<object>();
        // got is locked here and in the callers' wait conditions, which read it while events are
        // being added.
        GameEventCallback cb = (t, args) => { lock (got) got.Add(args[0]); };
        foreach (GameEventTypes t in types) GameEventManager.RegisterEvent(t, cb);
        try
        {
            body(got);
        }
        finally
        {
            // Unregistered in finally, so a failing body leaves no callback behind for later
            // cases.
            foreach (GameEventTypes t in types) GameEventManager.UnregisterEvent(t, cb);
        }
        return got;
    }

    [Fact]
    public void MessagesCutAcrossReadsRaiseTheirEventsWithTheParsedMessages()
    {
        var login = new LoginSuccessMsg { Year = 2026 };
        login.Roles.Add(new RenteRen.RoleInfo { RoleIndex = 1, RoleName = "英雄", RoleGuid = 1L << 40 });
        var declare = new DeclareProperyTableMsg();
        declare.PropTable.Add(new DeclarePropertyEntry { PropName = "Level", PropType = VarListDataTypes.Dword });
        var custom = new ServerCustomMsg { CustomArgs = new VarList() };
        VarListUtil.WriteArg(custom.CustomArgs, 5);
        // The 5000-character string makes this frame larger than the 4096-byte read buffer, so it
        // has to be joined from many reads.
        VarListUtil.WriteArg(custom.CustomArgs, new string('x', 5000));
        var idle = new IdleMsg();   // header only, no body
        byte[] stream = Framed(login, idle, declare, custom);

        var types = new[] { GameEventTypes.EngineLoginSuccess, GameEventTypes.EngineIdle,
            GameEventTypes.EngineDeclarePropertyTable, GameEventTypes.EngineServerCustom };
        var got = Collect(types, seen =>
        {
            var adapter = new PBProtocolAdapter();
            byte[] read = new byte[4096];   // fed from an offset of a reused buffer, as the socket does
            // The cuts repeat in this order. Those under 5 split headers across reads: the first
            // header arrives as 1, 2 and then 3 bytes. The 4000 cut plus the offset of 7 still
            // fits the 4096-byte buffer.
            int[] cuts = { 1, 2, 3, 4, 6, 11, 4000 };
            for (int pos = 0, k = 0; pos < stream.Length; k++)
            {
                // The last read is trimmed to the bytes still left in the stream.
                int n = Math.Min(cuts[k % cuts.Length], stream.Length - pos);
                // Cleared so bytes from the previous read cannot pass for data. The data starts at
                // offset 7, so the adapter has to honour both offset and length.
                Array.Clear(read);
                Array.Copy(stream, pos, read, 7, n);
                adapter.FeedData(read, 7, n);
                pos += n;
            }
            FrameUntil(() => { lock (seen) return seen.Count == 4; });
        });
        Assert.Equal(4, got.Count);
        // The table declaration is raised at once; the others wait for the frame, in order.
        Assert.Equal(new object[] { declare, login, idle, custom }, got.ToArray());
    }

    [Fact]
    public void AMessageThatDoesNotParseIsSkippedAndTheNextStillArrives()
    {
        byte[] good = Framed(new ServerErrorCodeMsg { ErrorCode = 7 });
        // The three frames arrive in one call. The good one comes last, so it is raised only if
        // the adapter moves past both the broken and the unknown frame.
        byte[] bad = { 3, 0, 0, 0, 104, 0x0A, 0xFF, 0xFF };   // EnterScene with a broken field
        byte[] unknown = { 1, 0, 0, 0, 99, 0 };              // an id no message has
        var stream = new MemoryStream();
        stream.Write(bad); stream.Write(unknown); stream.Write(good);
        byte[] bytes = stream.ToArray();

        var got = Collect(new[] { GameEventTypes.EngineEnterScene, GameEventTypes.EngineServerErrorCode }, seen =>
        {
            new PBProtocolAdapter().FeedData(bytes, 0, bytes.Length);
            FrameUntil(() => { lock (seen) return seen.Count == 1; });
        });
        // Generated Protobuf messages compare by value, so a new message with the same field
        // equals the one that was raised.
        Assert.Equal(new object[] { new ServerErrorCodeMsg { ErrorCode = 7 } }, got.ToArray());
    }

    [Fact]
    public void GameSocketInProtobufModeSendsAndReceivesFramedMessages()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        bool connected = false;
        GameEventCallback onConnected = (t, a) => connected = true;
        GameEventManager.RegisterEvent(GameEventTypes.ConnectedToServer, onConnected);
        try
        {
            var socket = new GameSocket(GameProtocolType.Protobuf);
            var got = Collect(new[] { GameEventTypes.EngineSetLoginString }, seen =>
            {
                // Connect is called first; AcceptTcpClient then blocks until that connection
                // arrives.
                socket.Connect("127.0.0.1", port);
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    FrameUntil(() => connected);
                    socket.Send(new ChooseRoleRequestMsg { Name = "hero" });
                    var received = new byte[11];
                    // Read may return fewer bytes than asked for, so it loops until all 11 are in.
                    for (int n = 0; n < received.Length;) n += server.GetStream().Read(received, n, received.Length - n);
                    Assert.Equal(new byte[] { 6, 0, 0, 0, 4, 10, 4, (byte)'h', (byte)'e', (byte)'r', (byte)'o' }, received);
                    // Four bytes, one short of the 5-byte header, are still pending when leaving
                    // the using block closes the connection.
                    server.GetStream().Write(new byte[] { 9, 0, 0, 0 });   // cut off by the close
                }
                FrameUntil(() => socket.State == GameSocketStates.Disconnected);

                // Reconnected, the first message arrives whole: the cut-off one was dropped.
                connected = false;
                socket.Connect("127.0.0.1", port);
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    FrameUntil(() => connected);
                    server.GetStream().Write(Framed(new LoginStringMsg { Token = "t" }));
                    FrameUntil(() => { lock (seen) return seen.Count == 1; });
                }
            });
            Assert.Equal(new object[] { new LoginStringMsg { Token = "t" } }, got.ToArray());
        }
        finally
        {
            // The listener is stopped and the handler unregistered whatever the outcome.
            listener.Stop();
            GameEventManager.UnregisterEvent(GameEventTypes.ConnectedToServer, onConnected);
        }
    }
}

/// <summary>
/// The login-to-world run (LoginTests) in Protobuf mode, on the game the boot and login steps booted: the player changes
/// account, the game switches to Protobuf as gameConfigure.json's protocolType would (InstSocket),
/// and goes from the login panel into the world against a stand-in server started with Protobuf.
/// Runs after the other collections (it leaves the game in Protobuf mode).
/// </summary>
[Collection("Protobuf")]
public class ProtobufLoginTests
{
    [Fact]
    public void LoginCreateRoleEnterTheWorldReplicationAndGmInProtobufMode()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        var log = new List<string>();
        // Port 0 picks a free port, read later from server.Port. log is locked on each add and
        // again for the read at the end.
        var server = new StandInServer.Server(0, GameProtocolType.Protobuf) { Log = l => { lock (log) log.Add(l); } };
        server.Start();
        try
        {
            // Change account (as the settings panel does) when connected, else straight to the login.
            if (NetworkManager.Connected)
            {
                // The disconnect type is set before disconnecting, so the disconnect is handled as
                // a change of account.
                MonoBehaviourSingleton<DisconnectedManager>.Instance.DisconnectType = DisconnectedType.DisconnectedTypeChangeAccount;
                NetworkManager.Disconnect();
            }
            else
                StateControllerManager.ChangeState(StateEnum.LOGIN);
            Assert.True(LoginTests.Until(() => PanelManager.IsOpen("LoginPanel")));
            // Switches the socket to Protobuf, keeping the current sync interval, once the login
            // panel is open.
            NetworkManager.InstSocket(GameProtocolType.Protobuf, NetworkManager.SyncInterval);
            ServerListCfgLoader servers = ConfigManager.Get<ServerListCfgLoader>();
            // Every server entry gets the new server's port, so whichever entry is chosen connects
            // to it.
            foreach (string key in servers.GetKeys())
                servers.GetConfig(key).s_port = server.Port.ToString();

            const string login = "PanelManager/NORMAL/LoginPanel/", choose = "PanelManager/NORMAL/ChooseRolePanel/";
            // The account form is filled only when it is shown; otherwise the login goes straight
            // to enterGame.
            if (StandIn.Player.Find(login + "Account").activeInHierarchy)
            {
                StandIn.Player.Type(StandIn.Player.Find(login + "Account/account"), "pbplayer");
                StandIn.Player.Click(StandIn.Player.Find(login + "Account/login"));
            }
            StandIn.Player.Click(StandIn.Player.Find(login + "Patientia/enterGame"));
            Assert.True(LoginTests.Until(() => PanelManager.IsOpen("CreateRolePanel")));
            StandIn.Player.Type(StandIn.Player.Find("PanelManager/NORMAL/CreateRolePanel/name"), "Hero");
            StandIn.Player.Click(StandIn.Player.Find("PanelManager/NORMAL/CreateRolePanel/create"));
            Assert.True(LoginTests.Until(() => PanelManager.IsOpen("ChooseRolePanel")));
            Assert.Equal("Hero", StandIn.Player.Find(choose + "roles/0/name").GetComponent<UnityEngine.UI.Text>().text);

            StandIn.Player.Click(StandIn.Player.Find(choose + "enter"));
            // Entity 2001 is checked below as the Guard, so the wait includes it.
            Assert.True(LoginTests.Until(() => EntityManager.MainPlayer != null && EntityManager.GetEntity(2001) != null));
            Assert.IsType<WorldState>(StateControllerManager.CurrentState());
            NetObject player = NetObjectManager.MainPlayer;
            Assert.Equal("Hero", player.GetProperty<string>("Name"));
            Assert.Equal(1000L, player.GetProperty<long>("HP"));
            Assert.Equal("Guard", EntityManager.GetEntity(2001).NetObject.GetProperty<string>("Name"));
            // Properties of the player and of another entity, a view object and a record row must
            // all have arrived over Protobuf.
            Assert.Equal(10002, NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_TOOL).GetViewObject(2).ConfigID);
            Assert.Equal(1, player.GetRecordRowNum("cooldown_rec"));

            // The GM push must replicate a property change, with Level becoming 2.
            Assert.True(CommandConsole.Run("gm push level"));
            Assert.True(LoginTests.Until(() => player.GetProperty<int>("Level") == 2));
            // The server must have received a LOGIN for the current account.
            lock (log) Assert.Contains(log, l => l.Contains("<- LOGIN account=\"" + User.account + "\""));
        }
        finally
        {
            server.Stop();
        }
    }
}
