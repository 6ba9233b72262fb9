using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using static LoginTests;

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
    /// <summary>
    /// Path prefixes of the friend panel and the garage panel, used by most of the lookups below.
    /// </summary>
    const string Friends = "PanelManager/NORMAL/LobbyFriendPanel/";
    const string Garage = "PanelManager/NORMAL/LobbyRobotSelectPanel/";

    /// <summary>
    /// Runs before every step: it also waits for the equipment bag view, which the garage steps
    /// read, and clears the error list so each step's error check covers only its own frames.
    /// </summary>
    public LobbyTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.True(LoginTests.Until(() => EntityManager.MainPlayer != null && NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP_BAG) != null), "not in the world");
        Player.Errors.Clear();
    }

    /// <summary>
    /// Fails the step at once when the path resolves to nothing, instead of going on with null.
    /// </summary>
    static GameObject Find(string path)
    {
        GameObject go = Player.Find(path);
        Assert.NotNull(go);
        return go;
    }

    /// <summary>
    /// The object's name is the assertion message, so a click that does not land tells which button
    /// missed.
    /// </summary>
    static void Click(GameObject go)
    {
        Assert.True(Player.Click(go), go.name);
        Player.Frame(1f / 30);
    }

    static void Click(string path)
    {
        Click(Find(path));
    }

    /// <summary>
    /// Runs the GM openui command, advances a frame, then checks that the panel is in fact open.
    /// </summary>
    static void Open(string panel)
    {
        Assert.True(CommandConsole.Run("openui " + panel));
        Player.Frame(1f / 30);
        Assert.True(PanelManager.IsOpen(panel));
    }

    /// <summary>The shown rows of a list, each as its screen text.</summary>
    static string[] Rows(string content)
    {
        Transform t = Find(content).transform;
        // Inactive children are skipped, so pooled rows that are hidden do not count towards
        // lengths or indexes.
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i)).Where(r => r.gameObject.activeSelf)
            .Select(r => Player.Describe(r.gameObject)).ToArray();
    }

    /// <summary>
    /// Returns the first visible row whose text contains the given text; First throws when no row
    /// matches, which fails the step.
    /// </summary>
    static GameObject Row(string content, string text)
    {
        Transform t = Find(content).transform;
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject)
            .First(r => r.activeSelf && Player.Describe(r).Contains(text));
    }

    [Fact]
    public void A0_Friends_APrivateMessageBeforeAnyFriendIsChosen_IsKeptWithoutError()
    {
        // A0 runs before any friend is chosen, so the incoming private message has no open
        // conversation to go to.
        Open("LobbyFriendPanel");
        Click(Friends + "tabs/friend");
        Push("friendSays");
        // The message has to be stored under Alice in the chat module even without a conversation
        // on screen.
        Assert.True(LoginTests.Until(() => ChatModuleManager.GetSecretChatData("Alice").Count > 0));
        Player.Frame(1f / 30);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void A_Friends_ListFromTheRecord_AndPrivateChatThroughTheChatModule()
    {
        Open("LobbyFriendPanel");
        Click(Friends + "tabs/friend");
        string[] friends = Rows(Friends + "List/FriendList/scroll/content");
        // The list comes from the friend record: Alice online with rank pubgrank_2, Bob offline,
        // and a count of 2.
        Assert.Equal(2, friends.Length);
        Assert.Contains("Alice", friends[0]);
        Assert.Contains(Language("state_online"), friends[0]);
        Assert.Contains(Language("pubgrank_2"), friends[0]);
        Assert.Contains("Bob", friends[1]);
        Assert.Contains(Language("state_offline"), friends[1]);
        Assert.Equal("2", Find(Friends + "List/FriendList/num").GetComponent<Text>().text);

        // A friend's menu: private chat opens the conversation with that friend.
        Click(Row(Friends + "List/FriendList/scroll/content", "Alice"));
        Assert.True(PanelManager.IsOpen("SocialManuPanel"));
        Click("PanelManager/NORMAL/SocialManuPanel/bg/chat");
        // Choosing chat closes the friend menu and opens the conversation named after the chosen
        // friend.
        Assert.False(PanelManager.IsOpen("SocialManuPanel"));
        Assert.Equal("Alice", Find(Friends + "List/InfoBar/playerChat/name").GetComponent<Text>().text);

        // Alice spoke before (A0): the two sides are merged by time, so the own echo shows after her.
        Player.Type(Find(Friends + "List/InfoBar/playerChat/input"), "hi Alice");
        Click(Friends + "List/InfoBar/playerChat/send");
        // A private message goes out as chat type 3, with the text and the friend's name.
        Assert.True(Received("CLIENT_CUSTOMMSG_CHAT(3, \"hi Alice\", \"Alice\")"));
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/playerChat/chat/content").Any(r => r.Contains("hi Alice"))));
        Push("friendSays");
        // A reply pushed now has to appear in the same conversation.
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/playerChat/chat/content").Any(r => r.Contains("Hi there!"))));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void B_Friends_RequestsAgreeAndRefuse_FindAndAddPlayers()
    {
        Open("LobbyFriendPanel");
        Click(Friends + "tabs/add");
        string[] requests = Rows(Friends + "List/InfoBar/BeAddedlist/scroll/content");
        // One pending request, from Carol; agreeing sends FRIEND code 3 with her name.
        Assert.Single(requests);
        Assert.Contains("Carol", requests[0]);
        Assert.Contains(Language("lfp_friend_added"), requests[0]);
        Click(Row(Friends + "List/InfoBar/BeAddedlist/scroll/content", "Carol").transform.Find("agree").gameObject);
        Assert.True(Received("CLIENT_CUSTOMMSG_FRIEND(3, \"Carol\", 0)"));

        // A new request shows while the list is open; refusing it names that player.
        Push("friendRequest");
        // A request pushed while the list is open adds a second row without reopening the panel.
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/BeAddedlist/scroll/content").Length == 2));
        Click(Row(Friends + "List/InfoBar/BeAddedlist/scroll/content", "Dave").transform.Find("refuse").gameObject);
        // Refusing sends FRIEND code 4 with the refused player's name.
        Assert.True(Received("CLIENT_CUSTOMMSG_FRIEND(4, \"Dave\", 0)"));

        // Find: the players around, then by name; add asks the player shown.
        Click(Friends + "List/Addedlist/find");
        // Find with no name sends FRIEND code 0; the around list then fills from the pushed
        // answer.
        Assert.True(Received("CLIENT_CUSTOMMSG_FRIEND(0)"));
        Push("aroundPlayers");
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/FindFriendList/grid").Length == 2));
        string[] around = Rows(Friends + "List/InfoBar/FindFriendList/grid");
        Assert.Contains("Erin", around[0]);
        Assert.Contains(Language("pubgrank_3"), around[0]);
        Assert.Contains("Frank", around[1]);
        Click(Row(Friends + "List/InfoBar/FindFriendList/grid", "Erin").transform.Find("Button").gameObject);
        // Add sends FRIEND code 2 for the player of that row; the name search below sends code 1.
        Assert.True(Received("CLIENT_CUSTOMMSG_FRIEND(2, \"Erin\")"));

        Player.Type(Find(Friends + "List/InfoBar/FindFriendList/input"), "Grace");
        Click(Friends + "List/InfoBar/FindFriendList/search");
        Assert.True(Received("CLIENT_CUSTOMMSG_FRIEND(1, \"Grace\")"));
        Push("searchResult");
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/FindFriendList/grid").Length == 1));
        Assert.Contains("Grace", Rows(Friends + "List/InfoBar/FindFriendList/grid")[0]);

        // The friend tab shows the friend the server added.
        Push("friendAgreed");
        // The server's answer grows friend_rec to three rows, and switching tabs shows Carol
        // third.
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
        // The letters are listed newest first: the unread Season reward, then the read Welcome.
        string[] letters = Rows(Friends + "List/InfoBar/MailList/scroll/content");
        Assert.Equal(2, letters.Length);
        Assert.Contains("Season reward", letters[0]);
        Assert.Contains(Language("lfp_mail_noread"), letters[0]);
        Assert.Contains("Welcome", letters[1]);
        Assert.Contains(Language("lfp_mail_read"), letters[1]);
        // Only the first letter's icon is shown.
        Assert.True(Find(Friends + "List/InfoBar/MailList/scroll/content").transform.GetChild(0).Find("icon").gameObject.activeSelf);
        Assert.False(Find(Friends + "List/InfoBar/MailList/scroll/content").transform.GetChild(1).Find("icon").gameObject.activeSelf);

        // Opening the unread letter with an attachment reads it and claims the attachment.
        Click(Row(Friends + "List/InfoBar/MailList/scroll/content", "Season reward"));
        Assert.Equal("Your reward for the season.", Find(Friends + "List/InfoBar/MailContent/Mail_bg/content").GetComponent<Text>().text);
        // Opening the letter both marks it read and asks for attachment 0, each by letter id 7002.
        Assert.True(Received("CLIENT_CUSTOMMSG_READ_LETTER(7002L)"));
        Assert.True(Received("CLIENT_CUSTOMMSG_GET_LETTER_APPENDIX(0, 7002L)"));
        Push("mailClaimed");
        // Once the claim is answered, the same first row shows the read state.
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/MailList/scroll/content")[0].Contains(Language("lfp_mail_read"))));

        // A new letter comes first; delete sends the shown letter's id.
        Push("mail");
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/MailList/scroll/content").Length == 3));
        Assert.Contains("A gift", Rows(Friends + "List/InfoBar/MailList/scroll/content")[0]);
        // The new letter goes to the top and the count becomes 3.
        Assert.Equal("3", Find(Friends + "List/InfoBar/MailList/num").GetComponent<Text>().text);
        Click(Friends + "List/InfoBar/MailContent/Mail_bg/delete");
        // The letter still shown is 7002, so delete sends that id with code 1.
        Assert.True(Received("CLIENT_CUSTOMMSG_DEL_LETTER(1, 7002L)"));
        Push("mailDeleted");
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/MailList/scroll/content").Length == 2));
        Assert.Equal("2", Find(Friends + "List/InfoBar/MailList/num").GetComponent<Text>().text);

        // The box emptied, then two letters of the same time: delete sends the letter shown, not
        // the other one of that time, and once it is gone the one left is shown, not an old letter.
        Push("mailRenewed");
        // Two letters of the same time, Notice 1 and Notice 2, arrive after the box was emptied.
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/MailList/scroll/content").Count(r => r.Contains("Notice")) == 2));
        Click(Row(Friends + "List/InfoBar/MailList/scroll/content", "Notice 1"));
        Click(Friends + "List/InfoBar/MailContent/Mail_bg/delete");
        // Delete sends 7004, the letter shown, and not the other letter of that time.
        Assert.True(Received("CLIENT_CUSTOMMSG_DEL_LETTER(1, 7004L)"));
        Push("mailNoticeDeleted");
        Assert.True(LoginTests.Until(() => Rows(Friends + "List/InfoBar/MailList/scroll/content").Length == 1));
        // After the delete, the one letter left is shown, not content from an earlier letter.
        Assert.Equal("Second notice.", Find(Friends + "List/InfoBar/MailContent/Mail_bg/content").GetComponent<Text>().text);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void C1_Garage_ALinkedWeaponBeforeAnyRobotIsChosen_StaysInTheBag()
    {
        Open("LobbyRobotSelectPanel");
        // The linked weapon lands in bag index 21 while no robot is chosen; the step only checks
        // that no error is logged.
        Push("robotWeapons");
        Assert.True(LoginTests.Until(() => NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP_BAG).GetViewObject(21) != null));
        Player.Frame(1f / 30);
        Assert.Empty(Player.Errors);
    }

    /// <summary>The garage row of the named robot (its photo, child 0, is named after the row's index).</summary>
    static Transform RobotRow(string name)
    {
        return Row(Garage + "robots/content", name).transform;
    }

    [Fact]
    public void D_Garage_ListsTheRobots_BuyOneWithCoins_ThenEquipIt()
    {
        Open("LobbyRobotSelectPanel");
        string[] robots = Rows(Garage + "robots/content");
        Assert.Equal(3, robots.Length);
        Assert.Contains(Language("lrsp_unload"), robots[0]);
        // The owned robot (equip_name_1) has no buy button; the robot not owned (20002) has one.
        Assert.False(RobotRow(Language("equip_name_1")).Find("buy").gameObject.activeSelf);
        Assert.True(RobotRow(Language("equip_name_20002")).Find("buy").gameObject.activeSelf);

        // A robot not owned opens the buy sheet with its store prices.
        Click(RobotRow(Language("equip_name_20002")).GetChild(0).gameObject);
        Assert.True(Find(Garage + "buyRoot").activeSelf);
        Assert.Equal(Language("equip_name_20002"), Find(Garage + "buyRoot/robot/name").GetComponent<Text>().text);
        // Silver price 300 and gold price 500 for this robot.
        Assert.Equal("300", Find(Garage + "buyRoot/scb/value").GetComponent<Text>().text);
        Assert.Equal("500", Find(Garage + "buyRoot/gcb/value").GetComponent<Text>().text);

        // Silver (the button is named after store row 17): the server answers with the robot in
        // the equipment bag and the coins taken.
        Click(Garage + "buyRoot/scb/17");
        // The request carries store row 17 and a count of 1.
        Assert.True(Received("CLIENT_CUSTOMMSG_STORE_BUY(17, 1)"));
        Assert.True(LoginTests.Until(() => !Find(Garage + "buyRoot").activeSelf));
        Assert.False(RobotRow(Language("equip_name_20002")).Find("buy").gameObject.activeSelf);
        // The silver balance has to read 700 after the purchase.
        Assert.True(LoginTests.Until(() => NetObjectManager.MainPlayer.GetProperty<int>("SilverCoin") == 700));

        // Choosing the owned robot moves it from the bag (index 20) to the robot slot and shows it.
        Click(RobotRow(Language("equip_name_20002")).GetChild(0).gameObject);
        // Moves the item from bag 6 index 20 with a count of 1 into slot 7.
        Assert.True(Received("CLIENT_CUSTOMMSG_MOVEITEM(6, 20, 1, 7)"));
        // BodyID is read on the frame right after the click, without waiting for the server.
        Assert.Equal(20002, NetObjectManager.MainPlayer.GetProperty<int>("BodyID"));
        Assert.True(LoginTests.Until(() => Find(Garage + "horse_RawImage").GetComponent<UIModel>().isDone));
        // The knife slot's background is shown, marking that slot as empty.
        Assert.True(Find(Garage + "horse_RawImage/Image/knife/bg").activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E_Garage_LinkedWeaponsGoOn_SlotsShowAndOpenTheirInfo_WeaponBuySheet()
    {
        Open("LobbyRobotSelectPanel");
        // The server puts the robot in its slot, then a linked knife lands in the bag: it is moved
        // to the knife slot (3). A gun in slot 4 is shown and opens its info.
        Push("robotEquipped");
        Push("robotWeapons");
        // The knife in bag index 21 is moved to slot 3.
        Assert.True(Received("CLIENT_CUSTOMMSG_MOVEITEM(6, 21, 1, 3)"));
        Assert.True(LoginTests.Until(() => Find(Garage + "horse_RawImage/Image/gun/icon").activeSelf));
        // With the gun in place the icon is shown and the empty-slot background is hidden.
        Assert.False(Find(Garage + "horse_RawImage/Image/gun/bg").activeSelf);
        Click(Garage + "horse_RawImage/Image/gun/icon");
        EquipInfoPanel info = PanelManager.GetPanel<EquipInfoPanel>("EquipInfoPanel");
        Assert.NotNull(info);
        // The info panel opens with its tip placed below.
        Assert.Equal(TIP_POS.TIP_DOWN, info.tipPos);
        PanelManager.ClosePanel("EquipInfoPanel");

        // The empty missile slot (the world's throwable gone) sells the robot's linked missile.
        Push("bombGone");
        // The bomb slot's background shows once the throwable is gone, and its buy button opens
        // the sheet.
        Assert.True(LoginTests.Until(() => Find(Garage + "horse_RawImage/Image/bomb/bg").activeSelf));
        Click(Garage + "horse_RawImage/Image/bomb/buy");
        Assert.True(Find(Garage + "buyRoot/weapon").activeSelf);
        // The sheet shows the weapon part and hides the robot part; prices 100 silver and 10 gold.
        Assert.False(Find(Garage + "buyRoot/robot").activeSelf);
        Assert.Equal(Language("item_name_20013"), Find(Garage + "buyRoot/weapon/name").GetComponent<Text>().text);
        Assert.Equal("100", Find(Garage + "buyRoot/scb/value").GetComponent<Text>().text);
        Assert.Equal("10", Find(Garage + "buyRoot/gcb/value").GetComponent<Text>().text);
        Click(Garage + "buyRoot/close");
        Assert.False(Find(Garage + "buyRoot").activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void F_Garage_TooFewGoldCoins_SaysSoAndOpensTheStore()
    {
        Open("LobbyRobotSelectPanel");
        Click(RobotRow(Language("equip_name_20001")).GetChild(0).gameObject);
        Assert.Equal("300", Find(Garage + "buyRoot/gcb/value").GetComponent<Text>().text);
        // Gold is 100, less than the price of 300.
        Assert.True(LoginTests.Until(() => NetObjectManager.MainPlayer.GetProperty<int>("GoldCoin") == 100));
        // The gold button is named after store row 12; the request is still sent.
        Click(Garage + "buyRoot/gcb/12");
        // The purchase request is sent even though the gold falls short.
        Assert.True(Received("CLIENT_CUSTOMMSG_STORE_BUY(12, 1)"));
        // public_34 appears in the system message and the store panel opens.
        Assert.Contains(Language("public_34"), Player.Describe(Find("PanelManager/HIGH/SystemMessagePanel")));
        Assert.True(PanelManager.IsOpen("StorePanel"));
        PanelManager.ClosePanel("StorePanel");
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void G_Lobby_ShowsThePlayerAndCoins_TogglesTheModes_OpensFriendsAndGarage()
    {
        // Closes the panels left open by earlier steps before the lobby opens.
        PanelManager.ClosePanel("LobbyFriendPanel");
        PanelManager.ClosePanel("LobbyRobotSelectPanel");
        Open("LobbyUIPanel");
        const string Lobby = "PanelManager/NORMAL/LobbyUIPanel/";
        Assert.Equal(NetObjectManager.MainPlayer.GetProperty<string>("Name"), Find(Lobby + "player/name").GetComponent<Text>().text);
        // Silver 700 comes from step D's purchase; gold is still 100.
        Assert.Equal("700", Find(Lobby + "coins/silver").GetComponent<Text>().text);
        Assert.Equal("100", Find(Lobby + "coins/gold").GetComponent<Text>().text);
        Push("lobbyCoins");
        // The pushed coin values, 900 silver and 150 gold, replace the shown numbers while the
        // panel is open.
        Assert.True(LoginTests.Until(() => Find(Lobby + "coins/silver").GetComponent<Text>().text == "900"));
        Assert.Equal("150", Find(Lobby + "coins/gold").GetComponent<Text>().text);

        Assert.False(Find(Lobby + "AllModes").activeSelf);
        // The mode list starts hidden and OpenMode shows it.
        Click(Lobby + "OpenMode");
        Assert.True(Find(Lobby + "AllModes").activeSelf);

        Click(Lobby + "friends");
        Assert.True(PanelManager.IsOpen("LobbyFriendPanel"));
        // Three friends, including Carol, who was added in step B.
        Assert.Equal(3, Rows(Friends + "List/FriendList/scroll/content").Length);
        Click(Lobby + "garage");
        Assert.True(PanelManager.IsOpen("LobbyRobotSelectPanel"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void H_LobbyFriends_ChosenFriendsLineAndOnesOwn_ShowInTheConversation()
    {
        PanelManager.ClosePanel("LobbyFriendPanel");
        PanelManager.ClosePanel("LobbyRobotSelectPanel");
        Open("LobbyUIPanel");
        Click("PanelManager/NORMAL/LobbyUIPanel/friends");
        Click(Row(Friends + "List/FriendList/scroll/content", "Alice"));
        Click("PanelManager/NORMAL/SocialManuPanel/bg/chat");
        const string Chat = Friends + "List/InfoBar/playerChat/";
        Player.Type(Find(Chat + "input"), "from the lobby");
        Click(Chat + "send");
        // The player's own line is the last row of the conversation.
        Assert.True(LoginTests.Until(() => Rows(Chat + "chat/content").Last().Contains("from the lobby")));
        Push("friendSays");
        // Alice's reply follows it as the new last row.
        Assert.True(LoginTests.Until(() => Rows(Chat + "chat/content").Last().Contains("Hi there!")));
        Assert.Empty(Player.Errors);
    }
}
