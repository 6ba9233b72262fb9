using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using static LoginTests;

/// <summary>
/// Chat and messages in the world the login steps reached, against the same in-process stand-in
/// server: the chat window (send, echo, channels, speaker layouts, voice rows), the city chat line,
/// the system chat panel, the broadcast banner, the confirm dialog and the help popup. Steps run in
/// name order on one world.
/// </summary>
[Collection("Chat")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class ChatTests
{
    const string Chat = "PanelManager/NORMAL/ChatUIPanel/";

    /// <summary>
    /// Reading s_booted boots the game on first use; the wait then fails the step if no main player
    /// appears, since every step needs the world the login steps entered.
    /// </summary>
    public ChatTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.True(LoginTests.Until(() => EntityManager.MainPlayer != null), "not in the world");
    }

    static GameObject Find(string path)
    {
        GameObject go = Player.Find(path);
        // Asserting here makes a missing object fail at the lookup instead of as a null reference
        // in the caller.
        Assert.NotNull(go);
        return go;
    }

    /// <summary>The chat messages the server received.</summary>
    static string[] Sent()
    {
        // Keeps only incoming custom chat messages; each line carries the channel number and text,
        // as "(0, \"hello world\")" in step A shows.
        return LoginTests.ServerLog().Where(l => l.Contains("<- CUSTOM CLIENT_CUSTOMMSG_CHAT")).ToArray();
    }

    /// <summary>The chat rows shown, oldest first: each row's speaker layout and texts.</summary>
    static string[] Rows()
    {
        Transform content = Find(Chat + "chat/content").transform;
        // Inactive children are skipped, so rows the view has parked do not count as shown.
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i))
            .Where(row => row.gameObject.activeSelf)
            .Select(row => Player.Describe(row.gameObject)).ToArray();
    }

    static void Tab(CHAT_CHANNEL channel)
    {
        Transform tabs = Find(Chat + "tabs/content").transform;
        // The tab is matched by its translated label, so the lookup follows the current language;
        // First throws if no tab carries that text.
        Transform tab = Enumerable.Range(0, tabs.childCount).Select(i => tabs.GetChild(i))
            .First(t => t.Find("label").GetComponent<Text>().text == Language("chat_channel_" + (int)channel));
        Assert.True(Player.Click(tab.gameObject));
        // One frame lets the window rebuild its list for the new channel before Rows is read.
        Player.Frame(1f / 30);
    }

    [Fact]
    public void A_ChatWindow_RefusesAnEmptyMessage_SendsOne_AndListsTheEcho()
    {
        Assert.True(CommandConsole.Run("openui ChatUIPanel"));
        Player.Frame(1f / 30);
        Assert.Equal(CHAT_CHANNEL.World, PanelManager.GetPanel<ChatUIPanel>("ChatUIPanel").channel);

        // Spaces only: the send is refused with the chat_empty tip, and the single entry in Sent
        // below confirms nothing went out.
        Player.Type(Find(Chat + "input"), "   ");
        Click(Chat + "send");
        Assert.Contains(Language("chat_empty"), Player.Describe(Find("PanelManager/HIGH/SystemMessagePanel")));

        Player.Type(Find(Chat + "input"), "hello world");
        Click(Chat + "send");
        Assert.True(LoginTests.Until(() => Rows().Any(r => r.Contains("hello world"))));
        // Only the second message reached the server.
        Assert.Contains("(0, \"hello world\")", Assert.Single(Sent()));
        string row = Rows().Single();
        Assert.Contains("ChatRoleCell", row);
        Assert.Contains("[Text \"Hero\"]", row);
        Assert.Equal(string.Empty, Find(Chat + "input").GetComponent<InputField>().text);

        // Another channel has its own list.
        Tab(CHAT_CHANNEL.Guild);
        // Waiting instead of asserting once gives the list time to refill after the switch.
        Assert.True(LoginTests.Until(() => Rows().Length == 0));
        Tab(CHAT_CHANNEL.World);
        Assert.True(LoginTests.Until(() => Rows().Length == 1));
    }

    [Fact]
    public void B_ServerMessages_GoToTheirChannel_WithTheirSpeakerLayout()
    {
        Assert.True(CommandConsole.Run("gm push systemChat"));
        Assert.True(CommandConsole.Run("gm push voiceChat"));
        // World now holds two rows: the echo from step A and the pushed voice message.
        Assert.True(LoginTests.Until(() => Rows().Length == 2));
        Assert.Contains("ChatOtherCell", Rows()[1]);
        Assert.Contains("[Text \"12'345s\"]", Rows()[1]);
        List<string> logged = new List<string>();
        Action<LogType, string> onLog = (type, text) => logged.Add(text);
        // The handler is attached only around the click, so the check sees just what the voice
        // button logged.
        Player.Logged += onLog;
        Assert.True(Player.Click(Find(Chat + "chat/content").transform.GetChild(1).Find("ChatOtherCell/content/voice").gameObject));
        Player.Logged -= onLog;
        Assert.Contains("Voice play voice/1.amr", logged);

        // The system message went to the System channel only.
        Assert.DoesNotContain(Rows(), r => r.Contains("Server maintenance"));
        Tab(CHAT_CHANNEL.System);
        Assert.True(LoginTests.Until(() => Rows().Length == 1));
        Assert.Contains("ChatSystemCell", Rows()[0]);
        Assert.Contains("Server maintenance at 6:00", Rows()[0]);
        Click(Chat + "close");
        Assert.False(PanelManager.IsOpen("ChatUIPanel"));
    }

    [Fact]
    public void C_LobbyCityChatLine_ShowsAWorldLine_AndOpensTheChatWindowOnWorld()
    {
        Assert.True(CommandConsole.Run("openui LobbyUIPanel"));
        GameObject lines = Find("PanelManager/NORMAL/LobbyUIPanel/chat/content");
        // The line comes from the World message sent in step A, prefixed with the speaker's name.
        Assert.True(LoginTests.Until(() => Player.Describe(lines).Contains("[Text \"Hero: hello world\"]")));
        Assert.True(Player.Click(lines.transform.GetChild(0).Find("text").gameObject));
        Player.Frame(1f / 30);
        Assert.True(PanelManager.IsOpen("ChatUIPanel"));
        Assert.Equal(CHAT_CHANNEL.World, PanelManager.GetPanel<ChatUIPanel>("ChatUIPanel").channel);
        PanelManager.ClosePanel("ChatUIPanel");
        PanelManager.ClosePanel("LobbyUIPanel");
    }

    [Fact]
    public void D_SystemChatPanel_Opens()
    {
        Assert.True(CommandConsole.Run("openui SystemChatPanel"));
        Assert.True(PanelManager.IsOpen("SystemChatPanel"));
        Assert.True(CommandConsole.Run("closeui SystemChatPanel"));
    }

    [Fact]
    public void E_Broadcast_ScrollsAcrossTheBannerThenHides()
    {
        Assert.True(CommandConsole.Run("gm push broadcast"));
        string shown = string.Format(Language("broadcast_welcome"), "Hero");
        Transform text = Find("PanelManager/HIGH/SystemMessagePanel/tips/text").transform;
        Assert.True(LoginTests.Until(() => text.GetComponent<Text>().text == shown && text.gameObject.activeInHierarchy));
        // The banner's start position; after a second of 0.1 s frames a smaller x shows it moved
        // left, and it then hides within ten seconds.
        float x = text.localPosition.x;
        Player.RunUntil(() => false, 0.1f, 1f);
        Assert.True(text.localPosition.x < x);
        Assert.True(Player.RunUntil(() => !text.gameObject.activeInHierarchy, 0.1f, 10f));
    }

    [Fact]
    public void F_ConfirmDialog_OkRunsTheHandlerOnce_AndHelpPopupShowsItsText()
    {
        MessagePanel dialog = PanelManager.OpenPanel<MessagePanel>("MessagePanel", UILAYER.NORMAL, "Leave?");
        int ok = 0;
        // Counting calls shows the OK click runs the handler exactly once.
        dialog.OkMessageEvent += () => ok++;
        Assert.Contains("[Text \"Leave?\"]", Player.Describe(dialog.gameObject));
        Click("PanelManager/NORMAL/MessagePanel/okbtn");
        Assert.Equal(1, ok);
        Assert.False(PanelManager.IsOpen("MessagePanel"));

        HintMainPanel hint = PanelManager.OpenPanel<HintMainPanel>("HintMainPanel");
        hint.ShowHelpMessage("help_backpack");
        Assert.Equal(Language("help_backpack"), Find("PanelManager/NORMAL/HintMainPanel/scroll/content/helpText").GetComponent<Text>().text);
        Click("PanelManager/NORMAL/HintMainPanel/confirm");
        Assert.False(PanelManager.IsOpen("HintMainPanel"));
    }

    [Fact]
    public void G_ChatView_KeepsAScreenfulOfRows_CountsTheRestAsHidden_AndCapsTheMessages()
    {
        // An upward chat list 200 high whose rows (ChatContentCell) are 80 high.
        GameObject go = new GameObject("chatView", typeof(RectTransform));
        // The object stays inactive while its parts are wired, so the view is first enabled with
        // its scroll rect, pool and loading area already set.
        go.SetActive(false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(600, 200);
        GameObject content = new GameObject("content", typeof(RectTransform));
        content.transform.SetParent(go.transform, false);
        GameObject loading = new GameObject("loading", typeof(RectTransform));
        loading.transform.SetParent(go.transform, false);
        LoopViewPool pool = new GameObject("pool", typeof(RectTransform)).AddComponent<LoopViewPool>();
        pool.transform.SetParent(go.transform, false);
        pool.prefabName = "ChatContentCell";
        ScrollRect scroll = go.AddComponent<ScrollRect>();
        scroll.content = (RectTransform)content.transform;
        ChatView view = go.AddComponent<ChatView>();
        view.scrollRect = scroll;
        view.pool = pool;
        view.loadingContent = (RectTransform)loading.transform;
        go.SetActive(true);
        System.Collections.Generic.List<int> bound = new System.Collections.Generic.List<int>();
        // Records each index the view binds to a row, in binding order.
        view.ItemShowHandler = (cell, index) => bound.Add(index);

        view.Resume(10);
        Player.Frame(1f / 30);
        // Loading shows on the first frame after Resume and hides once the rows are built.
        Assert.True(loading.activeSelf);
        Assert.True(Player.RunUntil(() => !loading.activeSelf, 1f / 30, 5f));
        // All ten indexes are bound once, 0 through 9, before any row is recycled.
        Assert.Equal(Enumerable.Range(0, 10), bound);
        // Rows out of view go back to the pool, one per end a frame.
        Player.RunUntil(() => false, 1f / 30, 1f);
        // With 200 of height and rows 80 high, two rows stay active and the other eight count as
        // hidden: 10 - 2 = 8.
        Assert.Equal(2, Enumerable.Range(0, content.transform.childCount).Count(i => content.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal(8, view.hideCount);

        for (int i = 0; i < 20; i++)
        {
            view.AddItem();
            Player.Frame(1f / 30);
        }
        // Twenty more messages make 30; with two still visible, 30 - 2 = 28 are hidden.
        Assert.Equal(30, view.totalCount);
        Assert.Equal(28, view.hideCount);
        // A 31st message: the oldest is dropped and the newest takes the last place.
        bound.Clear();
        view.AddItem();
        Player.Frame(1f / 30);
        Assert.Equal(30, view.totalCount);
        // At the cap the total stays 30 and the new message binds to the last index, 29, while
        // hidden stays 28.
        Assert.Equal(29, bound.First());
        Assert.Equal(28, view.hideCount);
        UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void H_ChatWindow_KeepsTheNewestTwentyMessagesOfAChannel()
    {
        PanelManager.OpenPanel("ChatUIPanel", UILAYER.NORMAL, CHAT_CHANNEL.Team);
        // The loop sends 21 messages, m0 to m20, one more than a channel keeps.
        for (int i = 0; i <= 20; i++)
        {
            Player.Type(Find(Chat + "input"), "m" + i);
            Click(Chat + "send");
        }
        Assert.True(LoginTests.Until(() => Rows().Length == 20 && Rows()[19].Contains("\"m20\"")));
        // m0 was dropped, so m1 is the oldest row left, and the channel's stored data holds the
        // same twenty.
        Assert.Contains("\"m1\"", Rows()[0]);
        Assert.Equal(20, ChatModuleManager.GetChatData(CHAT_CHANNEL.Team).Count);
        PanelManager.ClosePanel("ChatUIPanel");
    }

    [Fact]
    public void I_UntranslatedServerMessages_ATipShowsItsKey_ABroadcastIsDropped()
    {
        GameObject panel = Find("PanelManager/HIGH/SystemMessagePanel");
        Assert.True(CommandConsole.Run("gm push untranslated"));
        // The broadcast came first, so it has been handled once the tip shows.
        Assert.True(LoginTests.Until(() => Player.Describe(panel).Contains("[Text \"no_such_tip\"]")));
        // The banner stays hidden and the broadcast key shows nowhere, so the untranslated
        // broadcast was dropped rather than shown as its key.
        Assert.False(Find("PanelManager/HIGH/SystemMessagePanel/tips").activeSelf);
        Assert.DoesNotContain("no_such_broadcast", Player.Describe(panel));
    }
}
