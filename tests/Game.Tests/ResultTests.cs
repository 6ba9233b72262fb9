/*
 * Checks head-top labels, the career record panel and the match result screens, driving them with
 * GM pushes and UI clicks and reading texts and images through Player. The cases form a chain:
 * Result1 leaves the loss screen open for Result2, which closes it into the point gain screen, and
 * Result3 leaves the win screen open for Result4. Push waits for the server to answer a GM command
 * and then runs five frames. Find asserts that a path exists, Click asserts the click went through
 * and runs one frame, and Lang reads a key from the language pack.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Battle results and records in the world the login steps reached, against the same in-process
/// stand-in server: the head-top labels the world preloads, the career record opened by GM "openui"
/// (the player's record properties in world.json), and the match result screens with the rank-point
/// gain the server's pushes start. Steps run in name order on one world.
/// </summary>
[Collection("Results")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class ResultTests
{
    const string Labels = "PanelManager/LOW/ModelTopPanel/labels/";
    const string Record = "PanelManager/NORMAL/BattleRecordPanel/";
    const string Lost = "PanelManager/NORMAL/FightLostPanel/";
    const string Won = "PanelManager/NORMAL/FightWinPanel/";
    const string Gain = "PanelManager/NORMAL/GainPointPanel/";

    /// <summary>
    /// Does not enter the world itself; every case requires the main player and ModelTopPanel to be
    /// there already.
    /// </summary>
    public ResultTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.True(LoginTests.Until(() => EntityManager.MainPlayer != null && PanelManager.IsOpen("ModelTopPanel")), "not in the world");
    }

    static GameObject Find(string path)
    {
        GameObject go = Player.Find(path);
        Assert.NotNull(go);
        return go;
    }

    static string TextOf(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    static void Click(string path)
    {
        // The path serves as the failure message; the extra frame lets the click's effects show
        // before the next check.
        Assert.True(Player.Click(Find(path)), path);
        Player.Frame(1f / 30);
    }

    static void Push(string name)
    {
        string gm = "GM(\"push " + name + "\")";
        Assert.True(CommandConsole.Run("gm push " + name));
        // Finds the first log line with this GM call and waits for any later line containing "->
        // ", which marks a server send logged after the command.
        Assert.True(LoginTests.Until(() => LoginTests.ServerLog().SkipWhile(l => !l.Contains(gm)).Skip(1).Any(l => l.Contains("-> "))), name);
        // Five more frames let the client apply what the server sent.
        for (int i = 0; i < 5; i++)
        {
            Player.Frame(1f / 30);
        }
    }

    static string Lang(string key)
    {
        return ConfigManager.Get<LanguagePackLoader>().GetConfig(key);
    }

    [Fact]
    public void Labels_APlayersLabelFollowsItsNameGradeAndGuild()
    {
        Push("rival");
        Assert.True(LoginTests.Until(() => Player.Find(Labels + "label_1003/name") != null), "no label over the rival");
        Assert.Equal("Rival", TextOf(Labels + "label_1003/name"));
        Push("rivalRename");
        // Waits for the label to change, then expects name and grade as "Rival King 3" with the
        // guild "Wolves" on a second line.
        Assert.True(LoginTests.Until(() => TextOf(Labels + "label_1003/name") != "Rival"));
        Assert.Equal("Rival King 3\nWolves", TextOf(Labels + "label_1003/name"));
        Assert.NotNull(Find(Labels + "label_1001").GetComponent<ModelTopImageCell>());
    }

    [Fact]
    public void Labels_AFightingNpcOfThePlayersCampGetsAGuardBarAndAGoneEntityGivesItsLabelBack()
    {
        Push("guardian");
        Assert.True(LoginTests.Until(() => Player.Find(Labels + "label_2008") != null), "no label over the guardian");
        ModelTopGuardCell guard = Find(Labels + "label_2008").GetComponent<ModelTopGuardCell>();
        Assert.NotNull(guard);
        Player.Frame(1f / 30);
        // After one frame the guard bar must show 0.25, to 3 decimal places.
        Assert.Equal(0.25f, guard.cellmanifest.guardSlider.value, 3);
        Assert.Equal("Guardian", guard.cellmanifest.nametText.text);
        Push("guardianGone");
        // The entity leaving deactivates its label rather than destroying it.
        Assert.True(LoginTests.Until(() => !guard.gameObject.activeSelf), "the label stayed");
        // The cell went back to the pool and comes out again for the next guardian.
        Push("guardian");
        // The same component comes back active under the name label_2008, so the cell was reused.
        Assert.True(LoginTests.Until(() => guard.gameObject.activeSelf && guard.name == "label_2008"));
        Push("guardianGone");
    }

    [Fact]
    public void Record_OpenUiShowsTheTotalsAndEachModeFromThePlayersRecords()
    {
        Assert.True(CommandConsole.Run("openui BattleRecordPanel"));
        // The photos load on a later frame.
        Assert.True(LoginTests.Until(() => Player.Describe(Find(Record)).Contains("icon [Image rank_2]")));
        string screen = Player.Describe(Find(Record));
        // world.json: solo 5/9/2, double 2/3/1, quad 1/0/0, best rank 2, portrait 1.
        Assert.Equal("8", TextOf(Record + "battle/value"));
        Assert.Equal("12", TextOf(Record + "kill/value"));
        Assert.Equal("3", TextOf(Record + "survive/value"));
        // Survival rate is 3 of 8, formatted with "0.00%" in the current culture, for example
        // 37.50%.
        Assert.Equal((3f / 8).ToString("0.00%"), TextOf(Record + "rate/value"));
        Assert.Equal(Lang("pubgrank_2"), TextOf(Record + "rank/Text"));
        Assert.Contains("photo [Image face_1]", screen);
        Assert.Equal(Lang("Survive_Rate"), TextOf(Record + "rate/title"));
        // The quad tab shows only that mode: 1 battle and no survival, so 0.00%.
        Click(Record + "tabs/quad");
        Assert.Equal("1", TextOf(Record + "battle/value"));
        Assert.Equal((0f).ToString("0.00%"), TextOf(Record + "rate/value"));
        // Closed so the result cases start without the panel open.
        PanelManager.ClosePanel("BattleRecordPanel");
    }

    [Fact]
    public void Result1_ALossOpensTheLossScreenFourSecondsLaterWithTheRankAndTheCoinChange()
    {
        Push("mapSolo");
        // Read before the match ends; the loss screen shows the change as 1200 minus this value.
        int coin = NetObjectManager.MainPlayer.GetProperty<int>("SilverCoin", 0);
        Push("matchLost");
        // Right after the push and its five frames the screen is not open yet; it opens later.
        Assert.False(PanelManager.IsOpen("FightLostPanel"));
        Assert.True(LoginTests.Until(() => PanelManager.IsOpen("FightLostPanel")), "no loss screen");
        Assert.True(Find(Lost + "oneplayer").activeSelf);
        Assert.False(Find(Lost + "teamplayer").activeSelf);
        Assert.Equal("7", TextOf(Lost + "oneplayer/message/Text"));
        Assert.Equal((1200 - coin).ToString(), TextOf(Lost + "oneplayer/coin/Text"));
        Assert.Equal(Lang("flp_rank"), TextOf(Lost + "oneplayer/message/title"));
        Assert.Equal(NetObjectManager.MainPlayer.GetProperty<string>("Name", null), TextOf(Lost + "playname"));
        Assert.True(LoginTests.Until(() => Player.Describe(Find(Lost)).Contains("Image [Image face_1]")));
    }

    [Fact]
    public void Result2_GoingOnShowsThePointGainSweepingIntoTheNextRank()
    {
        Assert.True(PanelManager.IsOpen("FightLostPanel"));
        Click(Lost + "close");
        Assert.False(PanelManager.IsOpen("FightLostPanel"));
        Assert.True(PanelManager.IsOpen("GainPointPanel"));
        // world.json: rank 2 with 550 points, band 300..600 (grade_point_cfg), this match +80.
        Assert.Equal("80", TextOf(Gain + "point"));
        Assert.Equal(Lang("pubgrank_2"), TextOf(Gain + "title"));
        Slider slider = Find(Gain + "slider").GetComponent<Slider>();
        // Before the sweep the slider is at 550 - 300 = 250 of the band's 300, about 0.833, within
        // 0.02.
        Assert.True(System.Math.Abs(slider.value - 250f / 300) < 0.02f, slider.value.ToString());
        // 75 frames of 1/30 s give 2.5 s of sweep.
        for (int i = 0; i < 75; i++)
        {
            Player.Frame(1f / 30);
        }
        // 630 points: 30 into the next band 600..1000.
        Assert.True(System.Math.Abs(slider.value - 30f / 400) < 0.02f, slider.value.ToString());
        Assert.Equal(Lang("pubgrank_3"), TextOf(Gain + "title"));
        Assert.True(LoginTests.Until(() => Player.Describe(Find(Gain)).Contains("next [Image rank_3]")));
        // The current rank image must have faded out.
        Assert.True(Find(Gain + "rank/current").GetComponent<CanvasGroup>().alpha < 0.1f);
        Click(Gain + "exit");
        // Exit makes the client send CLONE_QUIT and closes the panel.
        Assert.True(LoginTests.Until(() => LoginTests.ServerLog().Any(l => l.Contains("<- CUSTOM CLIENT_CUSTOMMSG_CLONE_QUIT"))));
        Assert.False(PanelManager.IsOpen("GainPointPanel"));
    }

    [Fact]
    public void Result3_AWinInATeamShowsEachMembersKillsFromTheTeamRecord()
    {
        Push("mapTeam");
        Push("matchWon");
        Assert.True(LoginTests.Until(() => PanelManager.IsOpen("FightWinPanel")), "no win screen");
        Assert.False(Find(Won + "oneplayer").activeSelf);
        Assert.Equal("Mate", TextOf(Won + "teamplayer/player1/name"));
        // Player1's kills of 4 and player2's of 2 come from the team record; the third slot stays
        // hidden.
        Assert.Equal("4", TextOf(Won + "teamplayer/player1/Text"));
        Assert.Equal("2", TextOf(Won + "teamplayer/player2/Text"));
        Assert.False(Find(Won + "teamplayer/player3").activeSelf);
        // Switches the map back to solo after the checks.
        Push("mapSolo");
    }

    [Fact]
    public void Result4_TheSecondMatchesPointGainSweepsAgain()
    {
        Assert.True(PanelManager.IsOpen("FightWinPanel"));
        // Closing the win screen opens the gain panel, which is found straight away.
        Click(Won + "close");
        Slider slider = Find(Gain + "slider").GetComponent<Slider>();
        // The same start, 250/300, and end, 30/400, as Result2, so the second match also sweeps
        // from 550 points.
        Assert.True(System.Math.Abs(slider.value - 250f / 300) < 0.02f, slider.value.ToString());
        for (int i = 0; i < 75; i++)
        {
            Player.Frame(1f / 30);
        }
        Assert.True(System.Math.Abs(slider.value - 30f / 400) < 0.02f, slider.value.ToString());
        Assert.Equal(Lang("pubgrank_3"), TextOf(Gain + "title"));
        Click(Gain + "exit");
    }
}
