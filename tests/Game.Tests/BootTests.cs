using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit.Abstractions;
using Xunit.Sdk;

// The engine stand-in is single-threaded, and the booted game keeps running with all its managers:
// tests run one at a time, the boot's collection last, its steps in name order.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("BootOrder", "Game.Tests")]

/// <summary>
/// The run's own persistent folder from the start, so no test reads another run's files or those
/// of a host started by hand (the default one, standin-persistent in the temp folder); and the
/// clone's own Assets, whatever STANDIN_ASSETS a shell has set.
/// </summary>
static class TestRun
{
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void OwnPersistentFolder()
    {
        Environment.SetEnvironmentVariable("STANDIN_ASSETS", null);
        Environment.SetEnvironmentVariable("STANDIN_PERSISTENT", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
    }
}

/// <summary>
/// The start as the player sees it: the host's first scene, frames at the game's rate until the
/// login panel, then the panel's account, server and language choices, all through StandIn.Player.
/// </summary>
[Collection("Boot")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class BootTests
{
    const string Panel = "PanelManager/NORMAL/LoginPanel";
    internal static readonly Lazy<bool> s_booted = new Lazy<bool>(Boot);

    /// <summary>
    /// Boots once (the game's managers are single instances), from a fresh persistent folder so
    /// no earlier run's settings or server list are read.
    /// </summary>
    static bool Boot()
    {
        Environment.SetEnvironmentVariable("STANDIN_PERSISTENT", Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N")));
        Application.StandInResetPaths();
        PlayerPrefs.StandInReload();
        // No HTTP side here (UpdaterTests has it): local settings turn the update and the activity check off.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "clientConfig.json"), "{\"use_update\":\"false\",\"activity_url\":\"\"}");
        Player.Errors.Clear();
        // A ConfigManager left by earlier tests would let the launcher go on before it has read
        // gameConfigure.json (the protocol): it makes its own.
        if (ConfigManager.Instance != null)
        {
            UnityEngine.Object.DestroyImmediate(ConfigManager.Instance.gameObject);
            ConfigManager.isDone = false;
        }
        Host.FirstScene.Build();
        return Player.RunUntil(() => PanelManager.IsOpen("LoginPanel"), 1f / 30, 30f);
    }

    public BootTests()
    {
        Assert.True(s_booted.Value, "the login panel did not open");
    }

    static GameObject Find(string path)
    {
        GameObject go = Player.Find(Panel + "/" + path);
        Assert.NotNull(go);
        return go;
    }

    static string TextOf(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    static void Click(string path)
    {
        Assert.True(Player.Click(Find(path)));
        Player.RunUntil(() => false, 1f / 30, 0.1f);
    }

    [Fact]
    public void Boot_ShowsTheLoginPanelWithTheAccountFieldsAndTheDefaultServer()
    {
        Assert.IsType<LoginState>(StateControllerManager.CurrentState());
        Assert.NotNull(GameObject.Find("Login Camera"));
        Assert.False(PanelManager.IsOpen("LoadingPanel"));
        LanguagePackLoader pack = ConfigManager.Get<LanguagePackLoader>();
        string screen = Player.Describe(Find(""));
        Assert.Contains("account [InputField", screen);
        Assert.Contains("password [InputField", screen);
        Assert.Contains(pack.GetConfig("login_ui_acc"), screen);
        Assert.Equal("Local Server 2", TextOf("Patientia/servername"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Language_ChoosingTheOtherLanguageChangesThePanelTexts()
    {
        LanguagePackLoader pack = ConfigManager.Get<LanguagePackLoader>();
        int other = LanguagePackLoader.curLanguageIndex == 2 ? 1 : 2;
        string before = TextOf("Account/accountLabel");
        Click("changeLanguage");
        Click("language/scroll/content/" + other);
        Assert.Equal(other, LanguagePackLoader.curLanguageIndex);
        Assert.Equal(pack.GetConfig("login_ui_acc"), TextOf("Account/accountLabel"));
        Assert.NotEqual(before, TextOf("Account/accountLabel"));
        Assert.Equal(TextOf("language/scroll/content/" + other + "/name"), TextOf("changeLanguage/name"));
        Assert.False(Find("language").activeSelf);
    }

    [Fact]
    public void Login_TakesTheAccountAndShowsTheEnterGroup()
    {
        Assert.True(Player.Type(Find("Account/account"), "tester"));
        Assert.True(Player.Type(Find("Account/password"), "secret"));
        Click("Account/login");
        Assert.Equal("tester", User.account);
        Assert.Equal("secret", PlayerPrefs.GetString("password"));
        Assert.False(Find("Account").activeSelf);
        Assert.Contains("servername [Text \"Local Server 2\"]", Player.Describe(Find("Patientia")));
    }

    [Fact]
    public void Scene_ANewChangeDropsTheLoadStillRunningAndEntersOnlyTheLastScene()
    {
        var events = new System.Collections.Generic.List<string>();
        GameEventCallback record = (type, args) => events.Add(type + " " + args[0]);
        GameEventManager.RegisterEvent(GameEventTypes.ChangeScene, record);
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, record);
        try
        {
            SceneManager.ChangeScene(7);
            SceneManager.ChangeLoginScene();
            Player.RunUntil(() => events.Count >= 3, 1f / 30, 2f);
        }
        finally
        {
            GameEventManager.UnregisterEvent(GameEventTypes.ChangeScene, record);
            GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, record);
        }
        Assert.Equal(new[] { "ChangeScene 7", "ChangeScene 0", "EnterScene 0" }, events);
        Assert.NotNull(GameObject.Find("denglu"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Server_ChoosingAnotherServerChangesTheShownName()
    {
        // The scene step's changes destroyed the login panel (and left the login state): a new one.
        StateControllerManager.ChangeState(StateEnum.LOGIN);
        Assert.True(Player.RunUntil(() => PanelManager.IsOpen("LoginPanel"), 1f / 30, 5f));
        Click("Account/login");
        Click("Patientia/chooseServer");
        GameObject cell = Find("server/list/content").GetComponentsInChildren<Text>().First(t => t.text == "Local Server 1").gameObject;
        Assert.True(Player.Click(cell));
        Player.RunUntil(() => false, 1f / 30, 0.1f);
        Assert.Equal("Local Server 1", TextOf("Patientia/servername"));
        Assert.False(Find("server").activeSelf);
    }

    [Fact]
    public void Stale_AServerKeyNoLongerListedFallsBackToTheDefaultServer()
    {
        PlayerPrefs.SetString("server", "removed");
        try
        {
            PanelManager.ClosePanel("LoginPanel");
            PanelManager.OpenPanel("LoginPanel");
            Assert.True(Find("Account").activeSelf);
            Assert.Equal("Local Server 2", TextOf("Patientia/servername"));
        }
        finally
        {
            PlayerPrefs.SetString("server", "");
        }
    }
}

/// <summary>
/// Runs the boot's collection after all others (then LoginTests, on the booted game) and orders its steps by name (Boot, Language,
/// Login, Server: the server choice needs the logged-in panel).
/// </summary>
public class BootOrder : ITestCollectionOrderer, ITestCaseOrderer
{
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
    {
        return testCollections.OrderBy(c => c.DisplayName.EndsWith("Boot") ? 1 : c.DisplayName.EndsWith("Login") ? 2 : c.DisplayName.EndsWith("Bag") ? 3 : c.DisplayName.EndsWith("Chat") ? 4 : c.DisplayName.EndsWith("Instances") ? 4.5 : c.DisplayName.EndsWith("Banquet") ? 4.6 : c.DisplayName.EndsWith("World") ? 4.7 : c.DisplayName.EndsWith("Visuals") ? 4.75 : c.DisplayName.EndsWith("Lobby") ? 4.8 : c.DisplayName.EndsWith("Missions") ? 4.9 : c.DisplayName.EndsWith("Smart") ? 4.95 : c.DisplayName.EndsWith("Combat") ? 4.2 : c.DisplayName.EndsWith("Results") ? 4.3 : c.DisplayName.EndsWith("Settings") ? 5 : c.DisplayName.EndsWith("Map") ? 3.5 : c.DisplayName.EndsWith("Protobuf") ? 9 : 0);
    }

    public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
    {
        return testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
    }
}
