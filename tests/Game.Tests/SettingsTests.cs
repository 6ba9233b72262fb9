/*
 * Drives the booted game through an account change, connection drops and reconnects, the settings
 * and push panels and a role change, against a Server started lazily in-process whose log lines
 * are gathered under a lock. The constructor forces both the boot and that server before every
 * step. EnterWorld brings the game into the world from the login panel, role creation or the role
 * list, and points every configured server entry at this server's port. Most steps call it first,
 * so each can start from wherever the last left the game; D skips it and uses the world C left
 * open. Steps check outcomes by polling with Until and by counting or matching lines in the server
 * log.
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
using static LoginTests;

/// <summary>
/// Disconnect and reconnect, and the settings panels, on the booted game (after the login steps),
/// against its own stand-in server in-process; steps in name order, each going on from the last.
/// </summary>
[Collection("Settings")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class SettingsTests
{
    /// <summary>
    /// Hierarchy path prefixes under PanelManager's layer roots; steps append a child name to reach
    /// a widget.
    /// </summary>
    const string Login = "PanelManager/NORMAL/LoginPanel/";
    const string Setting = "PanelManager/NORMAL/SystemSettingPanel/";
    const string Push = "PanelManager/NORMAL/SystemPushPanel/";
    const string Message = "PanelManager/HIGH/CommonMessagePanel/";
    /// <summary>
    /// Filled from the server's Log callback, which may run off the test thread, so every read and
    /// write locks the list itself.
    /// </summary>
    static readonly List<string> s_serverLog = new List<string>();
    /// <summary>
    /// Built on the first Value access and then shared by every step of the class; EnterWorld reads
    /// the real port back from Port.
    /// </summary>
    static readonly Lazy<Server> s_server = new Lazy<Server>(() =>
    {
        Server server = new Server(0, GameProtocolType.LSProtocol);
        server.Log = line => { lock (s_serverLog) s_serverLog.Add(line); };
        server.Start();
        return server;
    });

    /// <summary>
    /// xUnit makes a new instance per step, so this runs before each one; the Lazy values make boot
    /// and server start happen only once.
    /// </summary>
    public SettingsTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.NotNull(s_server.Value);
    }

    /// <summary>
    /// Hands out a copy, so callers can count and search with LINQ while the server keeps
    /// appending.
    /// </summary>
    static string[] ServerLog()
    {
        lock (s_serverLog) return s_serverLog.ToArray();
    }

    /// <summary>
    /// Into the world on this class's server as account "settings" (role "Sage"), from wherever the
    /// game is: the login panel, the role list, or already in the world.
    /// </summary>
    static void EnterWorld()
    {
        // Already in the world and connected: nothing to do, which lets consecutive steps reuse
        // the same session.
        if (StateControllerManager.CurrentState() is WorldState && NetworkManager.Connected)
        {
            return;
        }
        // With the role list already open the login panel is gone, so the login and role creation
        // part is skipped.
        if (!PanelManager.IsOpen("ChooseRolePanel"))
        {
            Assert.True(Until(() => PanelManager.IsOpen("LoginPanel")));
            ServerListCfgLoader servers = ConfigManager.Get<ServerListCfgLoader>();
            foreach (string key in servers.GetKeys())
            {
                // Every entry is rewritten, so whichever one the login panel has selected connects
                // to this class's server.
                servers.GetConfig(key).s_port = s_server.Value.Port.ToString(CultureInfo.InvariantCulture);
            }
            // The account form is filled in only when it is shown; otherwise the panel goes
            // straight to enterGame.
            if (Player.Find(Login + "Account").activeInHierarchy)
            {
                Player.Type(Player.Find(Login + "Account/account"), "settings");
                Click(Login + "Account/login");
            }
            Click(Login + "Patientia/enterGame");
            // Entering can end in any of three places: a new account with no role, an account with
            // roles, or straight in the world.
            Assert.True(Until(() => PanelManager.IsOpen("CreateRolePanel") || PanelManager.IsOpen("ChooseRolePanel") || StateControllerManager.CurrentState() is WorldState));
            // A new account gets role "Sage", and creating it returns to the role list, which the
            // step below handles.
            if (PanelManager.IsOpen("CreateRolePanel"))
            {
                Player.Type(Player.Find("PanelManager/NORMAL/CreateRolePanel/name"), "Sage");
                Click("PanelManager/NORMAL/CreateRolePanel/create");
                Assert.True(Until(() => PanelManager.IsOpen("ChooseRolePanel")));
            }
        }
        // A role the server kept in the world comes back right after the role list: choose only
        // when it does not.
        if (PanelManager.IsOpen("ChooseRolePanel") && !Until(() => StateControllerManager.CurrentState() is WorldState, 1))
        {
            Click("PanelManager/NORMAL/ChooseRolePanel/enter");
        }
        // The other objects come last, after the player and its records.
        Assert.True(Until(() => StateControllerManager.CurrentState() is WorldState && EntityManager.GetEntity(2001) != null));
    }

    /// <summary>
    /// A chosen account change ends at login with no reconnect prompt and leaves DisconnectType at
    /// none, so it is not treated as a drop.
    /// </summary>
    [Fact]
    public void A_ChangeAccount_ClosesTheConnectionAndShowsTheLoginPanel()
    {
        EnterWorld();
        Assert.True(CommandConsole.Run("openui SystemSelectPanel"));
        Click(Setting + "changeAccount");
        Assert.True(Until(() => PanelManager.IsOpen("LoginPanel")));
        Assert.IsType<LoginState>(StateControllerManager.CurrentState());
        Assert.False(NetworkManager.Connected);
        Assert.False(PanelManager.IsOpen("CommonMessagePanel"));
        Assert.Equal(DisconnectedType.DisconnectedTypeNone, MonoBehaviourSingleton<DisconnectedManager>.Instance.DisconnectType);
    }

    [Fact]
    public void B_Disconnect_InTheWorld_AsksToReconnect_ConfirmBringsTheWorldBack_CancelGoesToLogin()
    {
        EnterWorld();
        // The GM command cuts the connection from the server side, and the client then shows the
        // reconnect prompt with this language text.
        Assert.True(CommandConsole.Run("gm drop"));
        Assert.True(Until(() => PanelManager.IsOpen("CommonMessagePanel")));
        Assert.Equal(Language("system_91000091"), TextOf(Message + "msg"));

        // Baseline count, so the wait below needs a new scene entry rather than an earlier one.
        int entered = ServerLog().Count(l => l.Contains("-> EnterScene"));
        Click(Message + "ok");
        // Checked right after the click without polling: the wait panel has to be up by the time
        // Click returns.
        Assert.True(PanelManager.IsOpen("ConnectionwWaitPanel"));
        Assert.True(Until(() => ServerLog().Count(l => l.Contains("-> EnterScene")) > entered && !PanelManager.IsOpen("ConnectionwWaitPanel")));
        Assert.True(Until(() => NetObjectManager.MainPlayer != null && EntityManager.GetEntity(2001) != null));
        Assert.IsType<WorldState>(StateControllerManager.CurrentState());
        Assert.True(NetworkManager.Connected);
        Assert.Equal("Sage", NetObjectManager.MainPlayer.GetProperty<string>("Name"));

        // Second drop on the restored connection, this time taking the cancel path to the login
        // panel.
        Assert.True(CommandConsole.Run("gm drop"));
        Assert.True(Until(() => PanelManager.IsOpen("CommonMessagePanel")));
        Click(Message + "cancel");
        Assert.True(Until(() => PanelManager.IsOpen("LoginPanel")));
        Assert.IsType<LoginState>(StateControllerManager.CurrentState());
        Assert.False(PanelManager.IsOpen("CommonMessagePanel"));
    }

    [Fact]
    public void C_Hub_OpensTheSettingsPanel_AndItsCloseButtonClosesBoth()
    {
        EnterWorld();
        Assert.True(CommandConsole.Run("openui SystemSelectPanel"));
        Assert.True(PanelManager.IsOpen("SystemSettingPanel"));
        Assert.Equal(Language("ssp_title"), TextOf(Setting + "title"));
        Click("PanelManager/NORMAL/SystemSelectPanel/close");
        Assert.False(PanelManager.IsOpen("SystemSettingPanel"));
        Assert.False(PanelManager.IsOpen("SystemSelectPanel"));
    }

    [Fact]
    public void D_Settings_SoundQualityAndLanguage()
    {
        // No EnterWorld here: this step relies on the world C left open.
        Assert.True(CommandConsole.Run("openui SystemSelectPanel"));
        Slider music = Player.Find(Setting + "music/volume").GetComponent<Slider>();
        // The first click on the music toggle mutes it; clicking the slider while it is muted
        // leaves the volume at 0. The second click restores 0.5 and stores it in PlayerPrefs.
        Click(Setting + "music/on");
        Assert.Equal(0f, AudioManager.MusicVolume);
        Assert.True(Player.Click(music.gameObject));
        Assert.Equal(0f, AudioManager.MusicVolume);
        Click(Setting + "music/on");
        Assert.Equal(0.5f, AudioManager.MusicVolume);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicVolume"));

        Click(Setting + "quality/low");
        Assert.Equal(GraphicsQuality.Low, GraphicsQualityManager.Quality);
        Assert.False(Player.Find(Setting + "quality/high").GetComponent<Toggle>().isOn);

        // Picks an index other than the current one (current 2 gives 1, anything else gives 2), so
        // the title text has to change.
        int other = LanguagePackLoader.curLanguageIndex == 2 ? 1 : 2;
        string before = TextOf(Setting + "title");
        Click(Setting + "changeLanguage");
        Click(Setting + "language/scroll/content/" + other);
        Assert.Equal(other, LanguagePackLoader.curLanguageIndex);
        Assert.Equal(other, PlayerPrefs.GetInt("Language"));
        Assert.NotEqual(before, TextOf(Setting + "title"));
        Assert.Equal(Language("ssp_title"), TextOf(Setting + "title"));
        // The language button's label has to show the name of the row that was chosen.
        Assert.Equal(TextOf(Setting + "language/scroll/content/" + other + "/name"), TextOf(Setting + "changeLanguage/name"));

        PanelManager.ClosePanel("SystemSettingPanel");
        PanelManager.ClosePanel("SystemSelectPanel");
        // Quality is checked in PlayerPrefs only after both panels close.
        Assert.Equal((int)GraphicsQuality.Low, PlayerPrefs.GetInt("GraphicsQuality"));
    }

    /// <summary>
    /// Role change sends the logout message but keeps the connection, in LoginState with only the
    /// role list open; a drop from there goes straight to login with no prompt.
    /// </summary>
    [Fact]
    public void E_ChangeRole_ListsTheRoles_AndADropThereGoesBackToLogin()
    {
        EnterWorld();
        Assert.True(CommandConsole.Run("openui SystemSelectPanel"));
        Click(Setting + "changeRole");
        Assert.True(Until(() => PanelManager.IsOpen("ChooseRolePanel")));
        Assert.IsType<LoginState>(StateControllerManager.CurrentState());
        Assert.False(PanelManager.IsOpen("LoginPanel"));
        Assert.Contains(ServerLog(), l => l.Contains("CLIENT_CUSTOMMSG_LOGOUT"));

        Assert.True(CommandConsole.Run("gm drop"));
        Assert.True(Until(() => PanelManager.IsOpen("LoginPanel")));
        Assert.False(NetworkManager.Connected);
        Assert.False(PanelManager.IsOpen("CommonMessagePanel"));
    }

    [Fact]
    public void F_Push_ShowsTheRowsAndSendsTheSettings()
    {
        EnterWorld();
        Assert.True(CommandConsole.Run("openui SystemPushPanel"));
        Transform activity = Player.Find(Push + "activity/content").transform;
        Transform offline = Player.Find(Push + "offline/content").transform;
        // The rows come from what the server sent: two activity rows, the first switched on and
        // the second off.
        Assert.Equal(2, activity.childCount);
        Assert.Equal("Faction banquet", activity.GetChild(0).Find("name").GetComponent<Text>().text);
        Assert.Equal(1f, activity.GetChild(0).Find("Slider").GetComponent<Slider>().value);
        Assert.Equal(0f, activity.GetChild(1).Find("Slider").GetComponent<Slider>().value);
        Assert.Equal("Bag full while idle", offline.GetChild(1).Find("name").GetComponent<Text>().text);
        Assert.Equal("22", Player.Find(Push + "bother/beginHour").GetComponent<InputField>().text);

        Assert.True(Player.Click(activity.GetChild(1).Find("Slider").gameObject, new Vector2(50, 0)));
        // The quiet hours are 22 to 07 after this.
        Player.Type(Player.Find(Push + "bother/endHour"), "07");
        // Changing role leaves the world scene: its panels are destroyed, only the role list and
        // the HIGH layer's are left.
        Assert.True(CommandConsole.Run("openui SystemSelectPanel"));
        Click(Setting + "changeRole");
        // The push settings go out when the panels are left, so the wait covers both the role list
        // and the offline push message.
        Assert.True(Until(() => PanelManager.IsOpen("ChooseRolePanel") && ServerLog().Any(l => l.Contains("CLIENT_CUSTOMMSG_OFFLINE_PUSH"))));
        Transform normal = Player.Find("PanelManager/NORMAL").transform;
        Assert.Equal(0, Player.Find("PanelManager/LOW").transform.childCount);
        Assert.Equal(new[] { "ChooseRolePanel" }, Enumerable.Range(0, normal.childCount).Select(i => normal.GetChild(i).name));
        // The quiet hours as seconds: 22 × 3600 = 79200 and 7 × 3600 = 25200.
        Assert.Contains(ServerLog(), l => l.Contains("CLIENT_CUSTOMMSG_BOTHER_PUSH") && l.Contains("79200") && l.Contains("25200"));
        Assert.Contains(ServerLog(), l => l.Contains("CLIENT_CUSTOMMSG_ACTIVITY_PUSH(1, 1, 2, 1)"));
    }

    [Fact]
    public void G_Disconnect_WhileLoading_ThePromptWaitsForTheSceneEntry()
    {
        EnterWorld();
        // An open loading panel has to hold the reconnect prompt back until the scene entry.
        PanelManager.OpenPanel("LoadingPanel", UILAYER.HIGH);
        Assert.True(CommandConsole.Run("gm drop"));
        Assert.True(Until(() => !NetworkManager.Connected));
        // The always-false predicate makes RunUntil step frames of 1/30 s for a full second,
        // giving the prompt time to appear if it were going to.
        Player.RunUntil(() => false, 1f / 30, 1f);
        Assert.False(PanelManager.IsOpen("CommonMessagePanel"));

        PanelManager.DestroyPanel("LoadingPanel");
        // Destroying the loading panel and changing scene counts as the scene entry, and the held
        // prompt then shows.
        SceneManager.ChangeScene(1);
        Assert.True(Until(() => PanelManager.IsOpen("CommonMessagePanel")));
        Assert.Equal(Language("system_91000091"), TextOf(Message + "msg"));
        Click(Message + "cancel");
        Assert.True(Until(() => PanelManager.IsOpen("LoginPanel")));
    }

    [Fact]
    public void H_Reconnect_ToAServerWithoutTheRole_EndsAtTheLoginPanel()
    {
        EnterWorld();
        // A second server with no roles on it; its log is discarded, so none of its lines reach
        // s_serverLog.
        Server restarted = new Server(0, GameProtocolType.LSProtocol) { Log = line => { } };
        restarted.Start();
        try
        {
            Assert.True(CommandConsole.Run("gm drop"));
            Assert.True(Until(() => PanelManager.IsOpen("CommonMessagePanel")));
            // Points the reconnect at the second server before ok is clicked.
            MonoBehaviourSingleton<DisconnectedManager>.Instance.RecordServiceInfo("127.0.0.1", restarted.Port);
            Click(Message + "ok");
            // The connection and WorldState come first; the missing role then sends the game back
            // to the login panel.
            Assert.True(Until(() => NetworkManager.Connected));
            Assert.IsType<WorldState>(StateControllerManager.CurrentState());
            Assert.True(Until(() => PanelManager.IsOpen("LoginPanel")));
            Assert.IsType<LoginState>(StateControllerManager.CurrentState());
            Assert.False(PanelManager.IsOpen("ConnectionwWaitPanel"));
        }
        finally
        {
            // Stopped whatever the asserts above did, so no stray server is left running for later
            // steps.
            restarted.Stop();
        }
        // That connection's drop at the login panel loads the login scene once more
        // (LoginDisconnected): log in only after it.
        bool reloaded = false;
        // Sets a flag on the next scene entry; it is unregistered once seen so it does not outlive
        // this step.
        GameEventCallback onEnter = (type, args) => reloaded = true;
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, onEnter);
        Assert.True(Until(() => reloaded));
        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, onEnter);
        // The role is still in the world on this class's server: a login puts it back (and leaves
        // the game in the world for the steps after these).
        EnterWorld();
        // The role came back straight into the world, so the role list was never needed.
        Assert.False(PanelManager.IsOpen("ChooseRolePanel"));
    }

    [Fact]
    public void I_Reconnect_TheHudIsMadeAnewForTheNewPlayer_AndOffersTheBagsPotions()
    {
        const string Hud = "PanelManager/LOW/DualTouchPanel/";
        EnterWorld();
        Assert.True(Until(() => PanelManager.IsOpen("DualTouchPanel")));
        // Kept to tell the HUD built after the reconnect apart from the old one.
        UIBase before = PanelManager.GetPanel("DualTouchPanel");
        Assert.True(CommandConsole.Run("gm drop"));
        Assert.True(Until(() => PanelManager.IsOpen("CommonMessagePanel")));
        Click(Message + "ok");
        // Any non-null panel that is a different instance from the one kept above counts as the
        // new HUD.
        Assert.True(Until(() => PanelManager.GetPanel("DualTouchPanel") != null && PanelManager.GetPanel("DualTouchPanel") != before));
        // The new HUD shows the new player and the bag's potion (slot 2).
        Assert.True(Until(() => TextOf(Hud + "ItemSkill/TriggerButton/DeselectLabel") == "5"));
        // After the level push, the HP label has to read 900 over the player's current MaxHP
        // property.
        Assert.True(CommandConsole.Run("gm push level"));
        Assert.True(Until(() => TextOf(Hud + "selfhp/hp/hp_value") == "900/" + NetObjectManager.MainPlayer.GetProperty<long>("MaxHP")));
        // With it gone, the potion in the bag's last slot takes its place.
        Assert.True(CommandConsole.Run("gm push lastPotion"));
        Assert.True(CommandConsole.Run("gm push takeOne"));
        Assert.True(Until(() => TextOf(Hud + "ItemSkill/TriggerButton/DeselectLabel") == "2"));
        Assert.True(Player.Find(Hud + "ItemSkill/TriggerButton").activeInHierarchy);
    }
}
