using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby in the world the login steps reached, against the same in-process stand-in server:
/// friends (list, private chat, requests, find and add), the mailbox, the robot garage and its
/// buy sheet, and the lobby screen, opened with GM "openui" and driven through StandIn.Player.
/// Steps run in name order on one world.
/// </summary>
[Collection("Lobby")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class LobbyTests
{
    const string Friends = "PanelManager/NORMAL/LobbyFriendPanel/";
    const string Garage = "PanelManager/NORMAL/LobbyRobotSelectPanel/";

    public LobbyTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.True(LoginTests.Until(() => EntityManager.MainPlayer != null && NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP_BAG) != null), "not in the world");
        Player.Errors.Clear();
    }

    static string L(string key)
    {
        return ConfigManager.Get<LanguagePackLoader>().GetConfig(key);
    }

    static GameObject Find(string path)
    {
        GameObject go = Player.Find(path);
        Assert.NotNull(go);
        return go;
    }

    static void Click(GameObject go)
    {
        Assert.True(Player.Click(go), go.name);
        Player.Frame(1f / 30);
    }

    static void Click(string path)
    {
        Click(Find(path));
    }

    static void Open(string panel)
    {
        Assert.True(CommandConsole.Run("openui " + panel));
        Player.Frame(1f / 30);
        Assert.True(PanelManager.IsOpen(panel));
    }

    static void Push(string name)
    {
        Assert.True(CommandConsole.Run("gm push " + name));
    }

    /// <summary>Waits for the server to log the custom message received from the client.</summary>
    static bool Received(string message)
    {
        return LoginTests.Until(() => LoginTests.ServerLog().Any(l => l.Contains("<- CUSTOM " + message)));
    }

    /// <summary>The shown rows of a list, each as its screen text.</summary>
    static string[] Rows(string content)
    {
        Transform t = Find(content).transform;
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i)).Where(r => r.gameObject.activeSelf)
            .Select(r => Player.Describe(r.gameObject)).ToArray();
    }

    static GameObject Row(string content, string text)
    {
        Transform t = Find(content).transform;
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject)
            .First(r => r.activeSelf && Player.Describe(r).Contains(text));
    }

    [Fact]
    public void A_Friends_ListFromTheRecord_AndPrivateChatThroughTheChatModule()
    {
        Open("LobbyFriendPanel");
        Click(Friends + "tabs/friend");
        string[] friends = Rows(Friends + "List/FriendList/scroll/content");
        Assert.Equal(2, friends.Length);
        Assert.Contains("Alice", friends[0]);
        Assert.Contains(L("state_online"), friends[0]);
        Assert.Contains(L("pubgrank_2"), friends[0]);
        Assert.Contains("Bob", friends[1]);
        Assert.Contains(L("state_offline"), friends[1]);
        Assert.Equal("2", Find(Friends + "List/FriendList/num").GetComponent<Text>().text);

        // A friend's menu: private chat opens the conversation with that friend.
        Click(Row(Friends + "List/FriendList/scroll/content", "Alice"));
        Assert.True(PanelManager.IsOpen("SocialManuPanel"));
        Click("PanelManager/NORMAL/SocialManuPanel/bg/chat");
        Assert.False(PanelManager.IsOpen("SocialManuPanel"));
        Assert.Equal("Alice", Find(Friends + "List/InfoBar/playerChat/name").GetComponent<Text>().text);

        Player.Type(Find(Friends + "List/InfoBar/playerChat/input"), "hi Alice");
        Click(Friends + "List/InfoBar/playerChat/send");
        Assert.True(Received("CLIENT_CUSTOMMSG_CHAT(3, \"hi Alice\", \"Alice\")"));
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/playerChat/chat/content").Any(r => r.Contains("hi Alice"))));
        Push("friendSays");
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/playerChat/chat/content").Any(r => r.Contains("Hi there!"))));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void B_Friends_RequestsAgreeAndRefuse_FindAndAddPlayers()
    {
        Open("LobbyFriendPanel");
        Click(Friends + "tabs/add");
        string[] requests = Rows(Friends + "List/InfoBar/BeAddedlist/scroll/content");
        Assert.Single(requests);
        Assert.Contains("Carol", requests[0]);
        Assert.Contains(L("lfp_friend_added"), requests[0]);
        Click(Row(Friends + "List/InfoBar/BeAddedlist/scroll/content", "Carol").transform.Find("agree").gameObject);
        Assert.True(Received("CLIENT_CUSTOMMSG_FRIEND(3, \"Carol\", 0)"));

        // A new request shows while the list is open; refusing it names that player.
        Push("friendRequest");
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/BeAddedlist/scroll/content").Length == 2));
        Click(Row(Friends + "List/InfoBar/BeAddedlist/scroll/content", "Dave").transform.Find("refuse").gameObject);
        Assert.True(Received("CLIENT_CUSTOMMSG_FRIEND(4, \"Dave\", 0)"));

        // Find: the players around, then by name; add asks the player shown.
        Click(Friends + "List/Addedlist/find");
        Assert.True(Received("CLIENT_CUSTOMMSG_FRIEND(0)"));
        Push("aroundPlayers");
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/FindFriendList/grid").Length == 2));
        string[] around = Rows(Friends + "List/InfoBar/FindFriendList/grid");
        Assert.Contains("Erin", around[0]);
        Assert.Contains(L("pubgrank_3"), around[0]);
        Assert.Contains("Frank", around[1]);
        Click(Row(Friends + "List/InfoBar/FindFriendList/grid", "Erin").transform.Find("Button").gameObject);
        Assert.True(Received("CLIENT_CUSTOMMSG_FRIEND(2, \"Erin\")"));

        Player.Type(Find(Friends + "List/InfoBar/FindFriendList/input"), "Grace");
        Click(Friends + "List/InfoBar/FindFriendList/search");
        Assert.True(Received("CLIENT_CUSTOMMSG_FRIEND(1, \"Grace\")"));
        Push("searchResult");
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/FindFriendList/grid").Length == 1));
        Assert.Contains("Grace", Rows(Friends + "List/InfoBar/FindFriendList/grid")[0]);

        // The friend tab shows the friend the server added.
        Push("friendAgreed");
        Assert.True(LoginTests.Until(() => NetObjectManager.MainPlayer.GetRecordRowNum("friend_rec") == 3));
        Click(Friends + "tabs/friend");
        Assert.Contains("Carol", Rows(Friends + "List/FriendList/scroll/content")[2]);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void C_Mail_ListNewestFirst_ReadClaimsTheAttachment_Delete()
    {
        Open("LobbyFriendPanel");
        Click(Friends + "tabs/mail");
        string[] letters = Rows(Friends + "List/InfoBar/MailList/scroll/content");
        Assert.Equal(2, letters.Length);
        Assert.Contains("Season reward", letters[0]);
        Assert.Contains(L("lfp_mail_noread"), letters[0]);
        Assert.Contains("Welcome", letters[1]);
        Assert.Contains(L("lfp_mail_read"), letters[1]);
        Assert.True(Find(Friends + "List/InfoBar/MailList/scroll/content").transform.GetChild(0).Find("icon").gameObject.activeSelf);
        Assert.False(Find(Friends + "List/InfoBar/MailList/scroll/content").transform.GetChild(1).Find("icon").gameObject.activeSelf);

        // Opening the unread letter with an attachment reads it and claims the attachment.
        Click(Row(Friends + "List/InfoBar/MailList/scroll/content", "Season reward"));
        Assert.Equal("Your reward for the season.", Find(Friends + "List/InfoBar/MailContent/Mail_bg/content").GetComponent<Text>().text);
        Assert.True(Received("CLIENT_CUSTOMMSG_READ_LETTER(7002L)"));
        Assert.True(Received("CLIENT_CUSTOMMSG_GET_LETTER_APPENDIX(0, 7002L)"));
        Push("mailClaimed");
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/MailList/scroll/content")[0].Contains(L("lfp_mail_read"))));

        // A new letter comes first; delete sends the shown letter's id.
        Push("mail");
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/MailList/scroll/content").Length == 3));
        Assert.Contains("A gift", Rows(Friends + "List/InfoBar/MailList/scroll/content")[0]);
        Assert.Equal("3", Find(Friends + "List/InfoBar/MailList/num").GetComponent<Text>().text);
        Click(Friends + "List/InfoBar/MailContent/Mail_bg/delete");
        Assert.True(Received("CLIENT_CUSTOMMSG_DEL_LETTER(1, 7002L)"));
        Push("mailDeleted");
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/MailList/scroll/content").Length == 2));
        Assert.Equal("2", Find(Friends + "List/InfoBar/MailList/num").GetComponent<Text>().text);
        Assert.Empty(Player.Errors);
    }
}
