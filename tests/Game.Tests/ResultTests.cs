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
        Assert.True(Player.Click(Find(path)), path);
        Player.Frame(1f / 30);
    }

    static void Push(string name)
    {
        string gm = "GM(\"push " + name + "\")";
        Assert.True(CommandConsole.Run("gm push " + name));
        Assert.True(LoginTests.Until(() => LoginTests.ServerLog().SkipWhile(l => !l.Contains(gm)).Skip(1).Any(l => l.Contains("-> "))), name);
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
        Assert.True(LoginTests.Until(() => TextOf(Labels + "label_1003/name") != "Rival"));
        Assert.Equal("Rival King 3\nWolves", TextOf(Labels + "label_1003/name"));
        Assert.NotNull(Find(Labels + "label_1001").GetComponent<ModelTopImageCell>());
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
        Assert.Equal((3f / 8).ToString("0.00%"), TextOf(Record + "rate/value"));
        Assert.Equal(Lang("pubgrank_2"), TextOf(Record + "rank/Text"));
        Assert.Contains("photo [Image face_1]", screen);
        Assert.Equal(Lang("Survive_Rate"), TextOf(Record + "rate/title"));
        Click(Record + "tabs/quad");
        Assert.Equal("1", TextOf(Record + "battle/value"));
        Assert.Equal((0f).ToString("0.00%"), TextOf(Record + "rate/value"));
        PanelManager.ClosePanel("BattleRecordPanel");
    }
}
