using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using static LoginTests;

/// <summary>
/// The faction banquet and the quiz, in the world the earlier collections left: GM "push banquet" enters scene 3 as the faction
/// banquet, "push quiz" as the quiz with answer areas; the stand-in server pushes the questions,
/// results and the finish from world.json. Steps run in name order on one world; the last one
/// goes back to scene 1.
/// </summary>
[Collection("Banquet")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class BanquetTests
{
    const string Banquet = "PanelManager/NORMAL/FactionBanquetPanel/";
    const string Quiz = "PanelManager/NORMAL/QuestionPanel/";

    public BanquetTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.True(LoginTests.Until(() => EntityManager.MainPlayer != null), "not in the world");
    }

    static string L(string key, params string[] args)
    {
        return GameItemUtil.GetLanguageThenFormat(key, args);
    }

    static bool SystemMessageShows(string text)
    {
        GameObject panel = Player.Find("PanelManager/HIGH/SystemMessagePanel");
        return LoginTests.Until(() => panel.activeInHierarchy && Player.Describe(panel).Contains(text));
    }

    [Fact]
    public void A_BanquetDrinking_PlayerCountDrinkOnceAndTheDrinkRow()
    {
        Push("banquet");
        Assert.True(LoginTests.Until(() => NetObjectManager.Scene.ConfigID == 3 && PanelManager.IsOpen("FactionBanquetPanel") && EntityManager.MainPlayer != null));
        Assert.True(Player.Find(Banquet + "statueView").activeSelf);
        Assert.Equal("12", TextOf(Banquet + "statueView/playerCount"));
        Assert.Equal("20", TextOf(Banquet + "statueView/expAdd"));
        Push("banquetCount");
        Assert.True(LoginTests.Until(() => TextOf(Banquet + "statueView/playerCount") == "13"));

        Click(Banquet + "statueView/drinkBtn");
        Assert.True(PanelManager.IsOpen("CommonMessagePanel"));
        Assert.Equal(L("FactionBanquetPanel_1", "20"), TextOf("PanelManager/NORMAL/CommonMessagePanel/msg"));
        Click("PanelManager/NORMAL/CommonMessagePanel/ok");
        Assert.True(Received("CLIENT_CUSTOMMSG_QUESTION_GUILD_DRINKING"));

        Push("banquetDrink");
        Assert.True(LoginTests.Until(() => TextOf(Banquet + "statueView/drinkCount") == "1"));
        Assert.Equal("500", TextOf(Banquet + "statueView/exp"));
        // One drink per player: the second click only says so.
        Click(Banquet + "statueView/drinkBtn");
        Assert.False(PanelManager.IsOpen("CommonMessagePanel"));
        Assert.True(SystemMessageShows(L("FactionBanquetPanel_2")));
    }

    [Fact]
    public void B_BanquetQuiz_QuestionFromTheBankAnswerResultAndFinish()
    {
        // Before the first question the quiz view only says it has not started.
        Click(Banquet + "statueView/questionBtn");
        Assert.True(SystemMessageShows(L("FactionBanquetPanel_4")));
        Assert.False(Player.Find(Banquet + "questionGo").activeSelf);

        Push("banquetQuestion");
        Assert.True(LoginTests.Until(() => TextOf(Banquet + "questionGo/question") == L("question_3")));
        Click(Banquet + "statueView/questionBtn");
        Assert.True(Player.Find(Banquet + "questionGo").activeSelf);
        Assert.Equal(L("QuestionPanel_1", "1"), TextOf(Banquet + "questionGo/index"));
        Assert.Equal("1/3", TextOf(Banquet + "questionGo/schedule"));
        string[] slots = Enumerable.Range(1, 4).Select(i => TextOf(Banquet + "questionGo/Answers/" + i + "/Text")).ToArray();
        Assert.Equal(new[] { "a", "b", "c", "d" }.Select(x => L("answer_3_" + x)).OrderBy(t => t), slots.OrderBy(t => t));

        // The slot showing answer A sends the bank's answer id 1, wherever the shuffle put it.
        string slot = Banquet + "questionGo/Answers/" + (System.Array.IndexOf(slots, L("answer_3_a")) + 1);
        Click(slot);
        Assert.True(Received("CLIENT_CUSTOMMSG_QUESTION_ANSWERED(3, 1)"));
        Assert.True(Player.Find(slot + "/select").activeSelf);

        Push("banquetResult");
        Assert.True(LoginTests.Until(() => Player.Find(slot + "/right") != null && Player.Find(slot + "/right").activeSelf));
        Assert.True(SystemMessageShows(L("Answer_correct")));

        Push("banquetFinish");
        Assert.True(LoginTests.Until(() => Player.Find(Banquet + "finishView").activeSelf));
        Assert.False(Player.Find(Banquet + "questionGo").activeSelf);
        Assert.False(Player.Find(Banquet + "statueView").activeSelf);
    }

    [Fact]
    public void C_BanquetJustBegun_ShowsTheQuizNotTheFinish()
    {
        Push("banquetBegun");
        // The finish view the last quiz left gives way to the status view of the one just begun.
        Assert.True(LoginTests.Until(() => NetObjectManager.Scene.GetProperty<int>("QuestionID") == 3 && PanelManager.IsOpen("FactionBanquetPanel")
            && Player.Find(Banquet + "statueView").activeSelf));
        Assert.False(Player.Find(Banquet + "finishView").activeSelf);
    }

    [Fact]
    public void C_BanquetMidway_ShowsTheLiveQuestionWithTheTimeLeft()
    {
        Push("banquetMidway");
        Assert.True(LoginTests.Until(() => NetObjectManager.Scene.GetProperty<int>("QuestionIndex") == 2 && PanelManager.IsOpen("FactionBanquetPanel")
            && TextOf(Banquet + "questionGo/schedule") == "2/3"));
        Assert.Equal(L("question_3"), TextOf(Banquet + "questionGo/question"));
        // AskTime 20 s, asked 5 s before the entry: about 15 s are left, and the quiz is still on.
        Player.Frame(1f / 30);
        Assert.Contains(TextOf(Banquet + "questionGo/restTime"), new[] { 15, 14, 13 }.Select(n => L("QuestionPanel_5", n.ToString())));
        Assert.True(Player.Find(Banquet + "statueView").activeSelf);
        Assert.False(Player.Find(Banquet + "finishView").activeSelf);
    }

    [Fact]
    public void D_QuizArea_CountdownStandInAnAreaResultQuitAndFinish()
    {
        PanelManager.ClosePanel("FactionBanquetPanel");
        Push("quiz");
        // Ready: a player still loading does not walk when an area is clicked.
        Assert.True(LoginTests.Until(() => NetObjectManager.Scene.ConfigID == 3 && PanelManager.IsOpen("QuestionPanel") && EntityManager.MainPlayer != null && EntityManager.MainPlayer.Ready));
        // The start is 10 s after the entry: the pre-start countdown.
        Assert.True(LoginTests.Until(() => TextOf(Quiz + "module1/count").Length > 0));
        Assert.Contains(TextOf(Quiz + "module1/count"), Enumerable.Range(1, 10).Select(s => L("QuestionPanel_6", s.ToString())));

        Push("quizQuestion");
        Assert.True(LoginTests.Until(() => Player.Find(Quiz + "module2").activeSelf));
        Assert.False(Player.Find(Quiz + "module1").activeSelf);
        Assert.Equal(L("question_1"), TextOf(Quiz + "module2/msg"));
        Assert.Equal(L("answer_1_a"), TextOf(Quiz + "module2/Answers/A/Text"));
        Assert.Equal(L("answer_1_b"), TextOf(Quiz + "module2/Answers/B/Text"));
        // Standing in neither area answers nothing; standing in area A answers A's id.
        Assert.True(Received("CLIENT_CUSTOMMSG_QUESTION_ANSWERED(1, 0)"));
        Click(Quiz + "module2/Answers/A");
        Assert.True(Received("CLIENT_CUSTOMMSG_QUESTION_ANSWERED(1, 1)"));
        Assert.InRange(Vector3.Distance(EntityManager.MainPlayer.Position, new Vector3(-5, 0, 0)), 0, 3);
        Assert.True(Player.Find(Quiz + "module2/Answers/A/select").activeSelf);

        Push("quizResult");
        Assert.True(LoginTests.Until(() => Player.Find(Quiz + "module2/Answers/A/dui") != null && Player.Find(Quiz + "module2/Answers/A/dui").activeSelf));
        Assert.True(Player.Find(Quiz + "module2/Answers/B/cuo").activeSelf);
        Assert.True(Player.Find(Quiz + "module2/Answers/A").GetComponent<UnityEngine.EventSystems.TriggerListener>().disabled);
        Assert.True(SystemMessageShows(L("Answer_correct")));
        Assert.Equal("Hero", TextOf(Quiz + "module2/question_rank/rank/1/name"));
        Assert.Equal("1", TextOf(Quiz + "module2/question_rank/self/ranking/value"));

        Click(Quiz + "quit");
        Assert.True(Received("CLIENT_CUSTOMMSG_QUESTION_QUIT"));
        Push("quizFinish");
        Assert.True(LoginTests.Until(() => !PanelManager.IsOpen("QuestionPanel")));

        Push("leave");
        Assert.True(LoginTests.Until(() => NetObjectManager.Scene.ConfigID == 1 && EntityManager.MainPlayer != null));
    }
}
