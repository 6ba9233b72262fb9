/*
 * Drives the game client from the login panel into the world against an in-process Server, then
 * runs the GM console and server pushes, checking panels, replicated net objects and the server's
 * log. One Server is started lazily on port 0 and shared by every step. The lines it logs from its
 * own threads collect in s_serverLog under a lock. Until advances client frames while polling, so
 * server replies get handled between checks. The other helpers wrap Player lookups and console
 * commands and are shared with the other test classes through using static. Steps depend on order:
 * A creates the Hero role that C enters the world with, and every later step reads that world's
 * main player.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using StandIn;
using StandInServer;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// From the login panel into the world, against the stand-in server in-process on a free port,
/// through StandIn.Player; then the GM console and what the server pushes. Runs after the boot's
/// collection on the game it booted, its steps in name order (each goes on from the last).
/// </summary>
[Collection("Login")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class LoginTests
{
    const string LoginPanel = "PanelManager/NORMAL/LoginPanel/";
    const string Create = "PanelManager/NORMAL/CreateRolePanel/";
    const string Choose = "PanelManager/NORMAL/ChooseRolePanel/";
    /// <summary>
    /// Appended to by the server's Log callback on the server's threads and read by the tests, so
    /// every access locks the list itself.
    /// </summary>
    static readonly List<string> s_serverLog = new List<string>();
    static readonly Lazy<Server> s_server = new Lazy<Server>(() =>
    {
        // Port 0 lets the server take any free port. Step A reads the bound number back from Port
        // and points every server-list entry at it.
        Server server = new Server(0, GameProtocolType.LSProtocol);
        // Log is assigned before Start, so lines logged from the moment the server starts are
        // kept.
        server.Log = line => { lock (s_serverLog) s_serverLog.Add(line); };
        server.Start();
        return server;
    });

    /// <summary>
    /// xUnit builds a new instance for each step. Each step first requires that the boot collection
    /// opened the login panel, and it forces the server's lazy start, so a missing prerequisite
    /// fails here rather than in the middle of a step.
    /// </summary>
    public LoginTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.NotNull(s_server.Value);
    }

    internal static string[] ServerLog()
    {
        // Returns a copy taken under the lock, so callers can enumerate it while server threads
        // keep appending.
        lock (s_serverLog) return s_serverLog.ToArray();
    }

    /// <summary>Frames until the condition holds, for up to 10 s of real time (the server answers on its threads).</summary>
    internal static bool Until(Func<bool> condition, double seconds = 10)
    {
        // Stopwatch measures wall-clock time, not the simulated 1/30 s frames, because the answers
        // come from server threads in real time.
        Stopwatch clock = Stopwatch.StartNew();
        // The condition is checked before any frame is played, so one that already holds costs
        // nothing. Otherwise the loop returns false once more than the given number of seconds
        // have passed.
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > seconds)
            {
                return false;
            }
            // Each frame lets the client process network messages that have arrived. The 2 ms
            // sleep gives the server threads time to run.
            Player.Frame(1f / 30);
            Thread.Sleep(2);
        }
        return true;
    }

    internal static void Click(string path)
    {
        // The path serves as the failure message. One frame is played afterwards so the click's
        // effects, such as a panel opening, are applied before the caller checks them.
        Assert.True(Player.Click(Player.Find(path)), path);
        Player.Frame(1f / 30);
    }

    internal static string TextOf(string path)
    {
        return Player.Find(path).GetComponent<Text>().text;
    }

    /// <summary>Runs `gm push name`: the stand-in server sends that list of world.json.</summary>
    internal static void Push(string name)
    {
        Assert.True(CommandConsole.Run("gm push " + name));
    }

    /// <summary>Waits until the server has logged the client's custom message (its start).</summary>
    internal static bool Received(string message)
    {
        // The "<- CUSTOM " prefix is matched with Contains, so a message name given with its
        // arguments also matches, e.g. "CLIENT_CUSTOMMSG_CLONE_SET_BORN(0, 0, 0)".
        return Until(() => ServerLog().Any(l => l.Contains("<- CUSTOM " + message)));
    }

    internal static string Language(string key)
    {
        return ConfigManager.Get<LanguagePackLoader>().GetConfig(key);
    }

    static bool SystemMessageShows(string text)
    {
        GameObject panel = Player.Find("PanelManager/HIGH/SystemMessagePanel");
        // Find returns null while the panel is closed, which counts as not showing. Otherwise the
        // text is searched in the panel's description.
        return panel != null && Player.Describe(panel).Contains(text);
    }

    [Fact]
    public void A_NewAccount_CreateRole_RefusesAnEmptyName_ThenListsTheRole()
    {
        // Back to the login as after a logout, whatever scene the earlier tests left.
        StateControllerManager.ChangeState(StateEnum.LOGIN);
        Assert.True(Until(() => PanelManager.IsOpen("LoginPanel")));
        ServerListCfgLoader servers = ConfigManager.Get<ServerListCfgLoader>();
        // Every server-list entry is pointed at the in-process server's port, so the client
        // connects here whichever entry the login uses.
        foreach (string key in servers.GetKeys())
        {
            servers.GetConfig(key).s_port = s_server.Value.Port.ToString(CultureInfo.InvariantCulture);
        }
        // The account group is filled in only when it is active. Otherwise the flow goes straight
        // to enterGame.
        if (Player.Find(LoginPanel + "Account").activeInHierarchy)
        {
            Player.Type(Player.Find(LoginPanel + "Account/account"), "newcomer");
            Click(LoginPanel + "Account/login");
        }
        Click(LoginPanel + "Patientia/enterGame");
        Assert.True(Until(() => PanelManager.IsOpen("CreateRolePanel")));
        Assert.False(PanelManager.IsOpen("LoginPanel"));

        // The first create has an empty name and must show the language text. The single
        // CREATE_ROLE checked at the end shows that this attempt never reached the server.
        Click(Create + "create");
        Assert.True(SystemMessageShows(Language("create_role_name_empty")));
        Player.Type(Player.Find(Create + "name"), "Hero");
        Click(Create + "create");
        Assert.True(Until(() => PanelManager.IsOpen("ChooseRolePanel")));
        Assert.False(PanelManager.IsOpen("CreateRolePanel"));
        Assert.Equal("Hero", TextOf(Choose + "roles/0/name"));
        Assert.Single(ServerLog(), l => l.Contains("CREATE_ROLE"));
    }

    [Fact]
    public void B_ChooseList_CreatesASecondRole_AndDeletesIt()
    {
        // Relies on A leaving ChooseRolePanel open with Hero in row 0, so the new role lands in
        // roles/1.
        Click(Choose + "create");
        Player.Type(Player.Find(Create + "name"), "Second");
        Click(Create + "create");
        Assert.True(Until(() => !PanelManager.IsOpen("CreateRolePanel")));
        Assert.Equal("Second", TextOf(Choose + "roles/1/name"));

        Click(Choose + "roles/1");
        Assert.Equal("Second", TextOf(Choose + "selected"));
        Click(Choose + "delete");
        // The deleted row is deactivated rather than destroyed, so activeSelf is polled. The
        // selection then falls back to Hero, and the server's own role list for the account is
        // compared.
        Assert.True(Until(() => !Player.Find(Choose + "roles/1").activeSelf));
        Assert.Equal("Hero", TextOf(Choose + "selected"));
        Assert.Equal(new[] { "Hero" }, s_server.Value.Roles(User.account).Select(r => r.RoleName));
    }

    [Fact]
    public void C_ChoosingARole_EntersTheWorldWithThePreloadPanels()
    {
        // The MainUIReady handler is registered before enter is clicked, so the event cannot fire
        // before anything listens.
        bool uiReady = false;
        GameEventCallback onReady = (type, args) => uiReady = true;
        GameEventManager.RegisterEvent(GameEventTypes.MainUIReady, onReady);
        // Closes the system message that A's empty-name attempt left open.
        PanelManager.ClosePanel("SystemMessagePanel");
        Click(Choose + "enter");
        // The player and the NPC come after the client's ready; the HUD panels open once the
        // player is there.
        Assert.True(Until(() => uiReady && EntityManager.GetEntity(2001) != null && PanelManager.IsOpen("DualTouchPanel")));
        // Unregistered so later events no longer write to this step's captured flag.
        GameEventManager.UnregisterEvent(GameEventTypes.MainUIReady, onReady);

        Assert.IsType<WorldState>(StateControllerManager.CurrentState());
        Assert.False(PanelManager.IsOpen("ChooseRolePanel"));
        // Scence is split on commas and compared item by item, so "0,1" qualifies for scene 1 but
        // "11" does not.
        string[] preload = ConfigManager.Get<PreloadPanelCfgLoader>().GetData().Values
            .Where(c => c.Scence.Split(',').Contains("1")).Select(c => c.Name).ToArray();
        Assert.NotEmpty(preload);
        Assert.All(preload, name => Assert.True(PanelManager.IsOpen(name), name));
        Assert.Equal("Hero", EntityManager.MainPlayer.NetObject.GetProperty<string>("Name"));
    }

    [Fact]
    public void D_Replication_TheSceneThePlayerItsViewsAndRecords()
    {
        NetObject player = NetObjectManager.MainPlayer;
        Assert.Equal(1, NetObjectManager.Scene.ConfigID);
        Assert.Equal(1001, player.ID);
        Assert.Equal(1000L, player.GetProperty<long>("HP"));
        Assert.Equal("Guard", EntityManager.GetEntity(2001).NetObject.GetProperty<string>("Name"));
        NetView tool = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_TOOL);
        Assert.Equal(10002, tool.GetViewObject(2).ConfigID);
        Assert.Equal(5, tool.GetViewObject(1).GetProperty<int>("Amount"));
        Assert.Equal(10003, NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP).GetViewObject(1).ConfigID);
        // One cooldown_rec row whose first cell is 1. Step H later expects the same row count with
        // 3.
        Assert.Equal(1, player.GetRecordRowNum("cooldown_rec"));
        Assert.Equal(1, player.GetRecordValue("cooldown_rec", 0, 0));
        // The main player's creation queries the server time.
        Assert.True(Until(() => ServerLog().Any(l => l.Contains("-> ServerCustom SERVER_CUSTOMMSG_SEND_SERVER_TIME"))));
    }

    [Fact]
    public void E_GmConsole_OpenUi_CloseUi_Scene()
    {
        // Log output is captured only around "scene" and the unknown command. Run returns false
        // for a command it does not know.
        List<string> logged = new List<string>();
        Action<LogType, string> onLog = (type, text) => logged.Add(text);
        Assert.True(CommandConsole.Run("openui SystemMessagePanel"));
        Assert.True(PanelManager.IsOpen("SystemMessagePanel"));
        Assert.True(CommandConsole.Run("closeui SystemMessagePanel"));
        Assert.False(PanelManager.IsOpen("SystemMessagePanel"));
        Player.Logged += onLog;
        Assert.True(CommandConsole.Run("scene"));
        Assert.False(CommandConsole.Run("nosuch thing"));
        Player.Logged -= onLog;
        Assert.Contains("scene info, config id:1", logged);
    }

    [Fact]
    public void F_GmPush_ReachesTheClient()
    {
        NetObject player = NetObjectManager.MainPlayer;
        Assert.True(CommandConsole.Run("gm push level"));
        // A single push raises Level to 2 and sets HP to 900. Polling on Level is enough because
        // HP is checked after it.
        Assert.True(Until(() => player.GetProperty<int>("Level") == 2));
        Assert.Equal(900L, player.GetProperty<long>("HP"));
    }

    [Fact]
    public void G_ServerErrorCode_ShowsItsTextAsASystemMessage()
    {
        PanelManager.ClosePanel("SystemMessagePanel");
        // Run's result is not checked here. The step only waits for error_10003's language text to
        // appear as a system message.
        CommandConsole.Run("gm push error");
        Assert.True(Until(() => SystemMessageShows(Language("error_10003"))));
    }

    [Fact]
    public void H_RecordRows_AreAddedSetAndRemoved()
    {
        NetObject player = NetObjectManager.MainPlayer;
        CommandConsole.Run("gm push records");
        // The push adds, sets and removes rows. Only the end state is checked: one row whose first
        // cell is 3.
        Assert.True(Until(() => player.GetRecordRowNum("cooldown_rec") == 1 && 3.Equals(player.GetRecordValue("cooldown_rec", 0, 0))));
    }

    [Fact]
    public void I_ClientRecord_IsFilledThenClearedByServerCustomMessages()
    {
        NetObject player = NetObjectManager.MainPlayer;
        List<string> seen = new List<string>();
        // The row is read when the change arrives. For ClientRefresh and Clear the row is -1 and
        // the values are empty, which gives entries such as "ClientRefresh -1 ".
        NetObjectRecordChangeCallback onChange = (obj, record, type, row, column, old) =>
        {
            List<object> values = new List<object>();
            obj.GetRecordRow(record, row, ref values);
            seen.Add(type + " " + row + " " + string.Join(",", values));
        };
        player.RegisterRecordChange("pubg_drop_rec", onChange);
        CommandConsole.Run("gm push virtual");
        // Waits for exactly four changes before unregistering, then compares them in arrival
        // order.
        Assert.True(Until(() => seen.Count == 4));
        player.UnregisterRecordChange("pubg_drop_rec", onChange);
        Assert.Equal(new[] { "AddRow 0 1,2", "AddRow 1 3,4", "ClientRefresh -1 ", "Clear -1 " }, seen);
    }

    [Fact]
    public void J_SceneObjects_AreAddedAndRemoved()
    {
        CommandConsole.Run("gm push npc");
        // Both conditions are polled together: 2002 has arrived and 2001 is gone from the
        // entities.
        Assert.True(Until(() => EntityManager.GetEntity(2002) != null && EntityManager.GetEntity(2001) == null));
        Assert.Equal("Guard 2", EntityManager.GetEntity(2002).NetObject.GetProperty<string>("Name"));
        Assert.Null(NetObjectManager.GetSceneObject(2001));
    }

    [Fact]
    public void K_ViewItems_AreAddedAndChanged()
    {
        NetView tool = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_TOOL);
        CommandConsole.Run("gm push bag");
        // Item 3 is added and item 1's Amount drops from 5 to 4 in the same push.
        Assert.True(Until(() => tool.GetViewObject(3) != null && tool.GetViewObject(1).GetProperty<int>("Amount") == 4));
        Assert.Equal(2, tool.GetViewObject(3).GetProperty<int>("Amount"));
    }
}
