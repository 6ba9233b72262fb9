using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using static LoginTests;

/// <summary>
/// Instances, in the world the login steps reached, against the same in-process stand-in server: GM
/// "push instance" enters the instance scene 2 (rule 2002), then each job's messages are pushed
/// and their result read off the screen or the server's log. Steps run in name order on one world;
/// the last one leaves the instance.
/// </summary>
[Collection("Instances")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class InstanceTests
{
    /// <summary>
    /// Path prefix of the instance HUD, shared by the HUD paths in B and G.
    /// </summary>
    const string Clone = "PanelManager/NORMAL/CloneCommonPanel/";

    /// <summary>
    /// Runs before every step and fails fast, with a readable message, when the boot or the login
    /// steps did not reach the world.
    /// </summary>
    public InstanceTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.True(LoginTests.Until(() => EntityManager.MainPlayer != null), "not in the world");
    }

    /// <summary>
    /// Passes a condition that never holds, so RunUntil runs every 1/30 s frame for the full number
    /// of seconds.
    /// </summary>
    static void Wait(float seconds)
    {
        Player.RunUntil(() => false, 1f / 30, seconds);
    }

    [Fact]
    public void A_InstanceEntry_WalksToTheBoss_CutsceneTeamOfflineExpQuiz()
    {
        Push("instance");
        // Scene config 2 is the instance scene; entity 2001 has to be present before the walk
        // towards the boss can be checked.
        Assert.True(LoginTests.Until(() => NetObjectManager.Scene.ConfigID == 2 && EntityManager.MainPlayer != null && EntityManager.GetEntity(2001) != null));
        // On entry the player sets off for the rule's boss (the guard, config 30001, at 5,0,5).
        PlayerEntity me = EntityManager.MainPlayer;
        // Accepts either state, the walk still under way or already ended within 0.5 of the boss,
        // so a fast arrival does not fail the wait.
        Assert.True(LoginTests.Until(() => me.IsAutoMoving || Vector3.Distance(me.Position, new Vector3(5, 0, 5)) < 0.5f));
        // Whichever state it is in, the planned path has to end within 0.1 of the boss's position.
        Assert.InRange(Vector3.Distance(me.AutoMovePath[me.AutoMovePath.Count - 1], new Vector3(5, 0, 5)), 0, 0.1f);

        Push("cutscene");
        Assert.True(Received("CLIENT_CUSTOMMSG_CUT_SCENES_OVER"));

        Push("teamRequire");
        Assert.True(LoginTests.Until(() => PanelManager.IsOpen("CommonMessagePanel")));
        // The team prompt shows the public_39 text; pressing OK has to send the team-create
        // request.
        Assert.Equal(Language("public_39"), TextOf("PanelManager/NORMAL/CommonMessagePanel/msg"));
        Click("PanelManager/NORMAL/CommonMessagePanel/ok");
        Assert.True(Received("CLIENT_CUSTOMMSG_TEAM_CREATE"));

        Push("offlineExp");
        Assert.True(LoginTests.Until(() => PanelManager.IsOpen("HangupExpUIPanel")));
        // Gathers every text on the panel into one report, so the name, the amount and the
        // one-hour time can each be found in it without fixed child paths.
        string report = Player.Describe(Player.Find("PanelManager/HIGH/HangupExpUIPanel"));
        Assert.Contains("Wolf", report);
        Assert.Contains("12000", report);
        Assert.Contains("01:00:00", report);
        Push("offlineExpDone");
        Assert.True(LoginTests.Until(() => !PanelManager.IsOpen("HangupExpUIPanel")));

        Push("question");
        Assert.True(LoginTests.Until(() => PanelManager.IsOpen("QuestionPanel")));
        // Closed here so that the quiz panel is not still open when the HUD checks of step B
        // begin.
        PanelManager.ClosePanel("QuestionPanel");
    }

    [Fact]
    public void B_DungeonHud_TextsCountersTimerButtonsAndSkillIcon()
    {
        // The instance scene's preload list opens the HUD.
        Assert.True(LoginTests.Until(() => PanelManager.IsOpen("CloneCommonPanel")));
        // Gives the HUD a few frames to fill its texts before they are read.
        Wait(0.1f);
        Assert.Equal(Language("clone_title_2002"), TextOf(Clone + "CloneInfo/title"));
        // Two lines, each ending in a newline: the first fills {1} with 3, and the second shows
        // the EmoshenyuanPanel_16 text in place of {INSPIRE_GLOBAL} while no inspire has been
        // bought.
        Assert.Equal(Language("clone_text_2002_1").Replace("{1}", "3") + "\n" + Language("clone_text_2002_2").Replace("{INSPIRE_GLOBAL}", Language("EmoshenyuanPanel_16")) + "\n",
            TextOf(Clone + "CloneInfo/text"));
        // The level counter counts down; only the minutes are fixed, because the seconds change
        // with the time the test takes.
        Assert.StartsWith(Language("clone_level_1").Replace("{0}", "00:04:"), TextOf(Clone + "levelCounter/Text"));
        Assert.Equal("clone_level_1", Player.Find(Clone + "levelCounter").GetComponent<SImage>().spriteName);

        Push("cloneLevel");
        // After the level change the counter switches to the clone_level_2 text and the first info
        // line's {1} changes from 3 to 5.
        Assert.True(LoginTests.Until(() => TextOf(Clone + "levelCounter/Text").StartsWith(Language("clone_level_2").Replace("{0}", "00:0"))));
        Assert.StartsWith(Language("clone_text_2002_1").Replace("{1}", "5"), TextOf(Clone + "CloneInfo/text"));

        Push("cloneTimer");
        Assert.True(LoginTests.Until(() => Player.Find(Clone + "CloneInfo/Timer").activeSelf));
        Wait(0.1f);
        // Either 29 or 30 is accepted, since a minute boundary can pass during the wait.
        Assert.Contains(TextOf(Clone + "CloneInfo/Timer/Text"), new[] { "29", "30" }.Select(s => GameItemUtil.FormatStringByLanguage(Language("clone_timer_min"), "1", s)));

        Push("cloneBegin");
        Assert.True(LoginTests.Until(() => Player.Find(Clone + "beginTime").activeSelf));
        Assert.Equal("3", TextOf(Clone + "beginTime"));
        // The begin countdown drops from 3 to 2 within 1.1 s and is hidden again once about 4.1 s
        // have passed.
        Wait(1.1f);
        Assert.Equal("2", TextOf(Clone + "beginTime"));
        Wait(3f);
        Assert.False(Player.Find(Clone + "beginTime").activeSelf);

        // NanTian: inspire opens the buy-buff panel, the experience button the item shop; a
        // successful inspire shows the new inspire level.
        Click(Clone + "btns/inspire");
        Assert.True(PanelManager.IsOpen("BuyBuffPanel"));
        Click(Clone + "btns/expUp");
        Assert.True(PanelManager.IsOpen("CommonbuyitemPanel"));
        // Closes any earlier system message, so the wait below can only succeed on the message
        // that the inspire brings.
        PanelManager.ClosePanel("SystemMessagePanel");
        Push("cloneInspire");
        Assert.True(LoginTests.Until(() => PanelManager.IsOpen("SystemMessagePanel")
            && Player.Describe(Player.Find("PanelManager/HIGH/SystemMessagePanel")).Contains(GameItemUtil.GetLanguageThenFormat("system_91000016", "10%"))));
        // The second info line now carries 10% in place of the default inspire text.
        Assert.EndsWith(Language("clone_text_2002_2").Replace("{INSPIRE_GLOBAL}", "10%") + "\n", TextOf(Clone + "CloneInfo/text"));
        // Reaching the limit (buy_buff_cfg row 0: 3) closes the buy-buff panel.
        Assert.True(PanelManager.IsOpen("BuyBuffPanel"));
        Push("cloneInspireMax");
        Assert.True(LoginTests.Until(() => !PanelManager.IsOpen("BuyBuffPanel")));

        // The skill the instance hands out (item 10021, skill rule 1001) flies in and lands.
        Assert.Equal("skill_1001", Player.Find(Clone + "cloneImage").GetComponent<SImage>().spriteName);
        // The icon is still on screen after the flight, which shows it landed rather than being
        // hidden.
        Assert.True(Player.Find(Clone + "cloneImage").activeSelf);

        // Exit asks first; during the finish countdown it quits at once.
        Click(Clone + "exit");
        // Outside the finish countdown, exit asks for confirmation with public_40; cancel keeps
        // the player in the instance.
        Assert.Equal(Language("public_40"), TextOf("PanelManager/NORMAL/CommonMessagePanel/msg"));
        Click("PanelManager/NORMAL/CommonMessagePanel/cancel");
        Push("cloneFinish");
        // The finish countdown text is checked at 19 or 18 seconds, so a second that ticks over
        // during the wait is tolerated.
        Assert.True(LoginTests.Until(() => new[] { "19", "18" }.Any(n => TextOf(Clone + "finishCounter/Text") == GameItemUtil.GetLanguageThenFormat("CloneCommonPanel_1", n))));
        Click(Clone + "exit");
        // Now no confirmation opens and the quit request goes straight out.
        Assert.False(PanelManager.IsOpen("CommonMessagePanel"));
        Assert.True(Received("CLIENT_CUSTOMMSG_CLONE_QUIT"));
    }

    [Fact]
    public void C_ResourceBoxes_FromTheScenesRecord_PromptWithTheBoxsItems()
    {
        Push("walkToBox");
        // Moves the player to (-20,0,-20) before the boxes arrive.
        Assert.True(LoginTests.Until(() => Vector3.Distance(EntityManager.MainPlayer.Position, new Vector3(-20, 0, -20)) < 0.1f));
        Push("boxes");
        // Two boxes are tracked and the pick-up prompt is visible before the rows are read.
        Assert.True(LoginTests.Until(() => ResourceBoxManager.ResourceBoxList.Count == 2 && PanelManager.IsOpen("PickUpPanel")
            && Player.Find("PanelManager/NORMAL/PickUpPanel/pickUp").activeSelf));
        const string Prompt = "PanelManager/NORMAL/PickUpPanel/pickUp/";
        Assert.Equal(Language("public_41"), TextOf(Prompt + "Text"));
        Transform rows = Player.Find(Prompt + "items/content").transform;
        Assert.Equal(2, rows.childCount);
        Assert.Equal(GameItemUtil.GetItemName(10001), rows.GetChild(0).Find("name").GetComponent<Text>().text);
        Assert.Equal("2", rows.GetChild(0).Find("number/Text").GetComponent<Text>().text);
        Assert.Equal("item_10001", rows.GetChild(0).Find("icon/photo").GetComponent<SImage>().spriteName);
        // The first row shows item 10001 with its count of 2 and its icon; the second row's count
        // element is hidden.
        Assert.False(rows.GetChild(1).Find("number").gameObject.activeSelf);

        Push("boxRemove");
        // Once one box is removed, one stays in the list and the prompt is hidden.
        Assert.True(LoginTests.Until(() => ResourceBoxManager.ResourceBoxList.Count == 1 && !Player.Find(Prompt).activeSelf));
    }

    [Fact]
    public void D_ToxinCircle_FollowsTheSceneAndPointsToTheNextCircle()
    {
        // The circle object exists before the toxin message arrives; only its effect child is
        // checked here, and its position and scale after the push.
        Transform circle = Player.Find("ToxinCircle").transform;
        Assert.NotNull(circle.Find("effect_5199001"));
        Push("toxin");
        Assert.True(LoginTests.Until(() => circle.position == new Vector3(10, 0, 5)));
        Assert.Equal(new Vector3(80, 40, 80), circle.localScale);

        // With the map up, the line points from the player (at -20,-20) to the next circle (30,0).
        Assert.True(CommandConsole.Run("openui MapNavigationUIPanel"));
        Wait(0.1f);
        Transform line = MonoBehaviourSingleton<ToxinCircleManager>.Instance.GetComponentInChildren<LineRenderer>(true).transform;
        Assert.True(line.gameObject.activeSelf);
        // The line starts at the player's position raised to a height of 0.7.
        Assert.Equal(new Vector3(-20, 0.7f, -20), line.position);
        // From the player at (-20,-20) to the next circle at (30,0) the offset is dx = 50, dz =
        // 20, so the angle is atan2(20, 50), about 21.8 degrees.
        float angle = Mathf.Atan2(20, 50) * Mathf.Rad2Deg;
        // X = 90 lays the line flat; the absolute dot product lets either sign of the quaternion
        // count as the same rotation, and the upper bound of 1.0001 allows for float overshoot.
        Assert.InRange(Mathf.Abs(Quaternion.Dot(line.rotation, Quaternion.Euler(90, 0, angle))), 0.99999f, 1.0001f);
        PanelManager.ClosePanel("MapNavigationUIPanel");
    }

    [Fact]
    public void E_BossHomeCells_ShowADropsIconQualityAndStars_AndItsTip()
    {
        GameObject prefab = PanelManager.LoadPrefab("BossHomeDropCell");
        BossHomeDropCell cell = Object.Instantiate(prefab).GetComponent<BossHomeDropCell>();
        cell.Init();
        // Item 10005 gives the equip_10005 icon, the quality_4 frame and two of the four stars
        // lit.
        CloneCommonPanel.SetDropItem(cell, 10005);
        cell.SetItemValue("x1");
        Assert.Equal("equip_10005", cell.cellmanifest.icon.spriteName);
        Assert.Equal("quality_4", cell.cellmanifest.frame.spriteName);
        Transform stars = cell.cellmanifest.starGo;
        Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(1, 4).Select(i => stars.Find("star" + i).gameObject.activeSelf));
        cell.ClickIcon(UnityEngine.EventSystems.EventTriggerType.PointerClick, cell.gameObject);
        Assert.True(PanelManager.IsOpen("ItemTipsPanel"));
        PanelManager.ClosePanel("ItemTipsPanel");
        // Reset turns the stars off again, so a reused cell shows none.
        cell.Reset();
        Assert.False(stars.Find("star1").gameObject.activeSelf);

        BossHomeBossCell boss = Object.Instantiate(PanelManager.LoadPrefab("BossHomeBossCell")).GetComponent<BossHomeBossCell>();
        boss.Init();
        // Init on the boss cell fills its manifest, including the level text.
        Assert.NotNull(boss.cellmanifest.levelText);
        Object.Destroy(cell.gameObject);
        Object.Destroy(boss.gameObject);
    }

    [Fact]
    public void F_Drops_LabelsRemoveGiveUpPickupInRange_ClearedOnLeaving()
    {
        const string Labels = "PanelManager/LOW/DroppedItemPanel/";
        Push("drops");
        // Drop labels live on the LOW layer and are named label_ followed by the drop id.
        Assert.True(LoginTests.Until(() => Player.Find(Labels + "label_501") != null && Player.Find(Labels + "label_502") != null));
        Assert.Equal(GameItemUtil.GetItemName(10020), TextOf(Labels + "label_501"));
        // The label sits at the drop's world position (20,0,20).
        Assert.Equal(new Vector3(20, 0, 20), Player.Find(Labels + "label_501").transform.position);
        Push("dropRemove");
        Assert.True(LoginTests.Until(() => Player.Find(Labels + "label_502") == null));

        // A drop of the player's own, too far away, is given up until the server frees it.
        Push("dropOwned");
        // The match stops after the opening bracket and the id, so whatever arguments follow 503
        // are not checked.
        Assert.True(Received("CLIENT_CUSTOMMSG_GIVEUP_PICKUP_DROP_ITEM(503"));
        Push("dropGiveUp");
        // After the give-up answer no pick-up request for 501 has gone out yet; only the later
        // walk message sends it.
        Assert.DoesNotContain(LoginTests.ServerLog(), l => l.Contains("<- CUSTOM CLIENT_CUSTOMMSG_PICKUP_DROP_ITEM(501"));
        Push("walk");
        Assert.True(Received("CLIENT_CUSTOMMSG_PICKUP_DROP_ITEM(501"));

        // Leaving the instance clears the labels, the boxes and the circle.
        Push("leave");
        // Scene config 1 is the world again; the instance's labels, boxes and circle effect have
        // to be gone.
        Assert.True(LoginTests.Until(() => NetObjectManager.Scene.ConfigID == 1 && EntityManager.MainPlayer != null));
        Assert.Null(Player.Find(Labels + "label_501"));
        Assert.Empty(ResourceBoxManager.ResourceBoxList);
        Assert.Null(Player.Find("ToxinCircle").transform.Find("effect_5199001"));
    }

    [Fact]
    public void G_SceneChange_TheInstanceOpensItsHud_AndLeavingDestroysTheScenesPanels()
    {
        List<string> exceptions = new List<string>();
        // Collects only exception-level log lines during the scene changes; they are checked after
        // the handler is removed.
        System.Action<LogType, string> onLog = (type, text) => { if (type == LogType.Exception) exceptions.Add(text); };
        Player.Logged += onLog;
        // The finally block unhooks the handler even when an assertion fails, so it does not
        // collect logs during later tests.
        try
        {
            Push("potions");
            Assert.True(LoginTests.Until(() => PanelManager.IsOpen("DualTouchPanel")));
            // Keeps the world's HUD, so after the scene change it can be shown to have been
            // destroyed rather than reused.
            UIBase hud = PanelManager.GetPanel("DualTouchPanel");
            Push("instance");
            Assert.True(LoginTests.Until(() => PanelManager.IsOpen("CloneCommonPanel")));
            Assert.Equal(Language("clone_title_2002"), TextOf(Clone + "CloneInfo/title"));
            // The world's HUD went with its scene; the instance's own one offers the bag's potions.
            Assert.True(hud == null && PanelManager.IsOpen("DualTouchPanel"));
            NetView bag = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG);
            // The potion button label shows how many of item 10001 the surplus bag holds.
            Assert.Equal(bag.CountViewObjectConfigID(10001).ToString(), TextOf("PanelManager/LOW/DualTouchPanel/ItemSkill/TriggerButton/DeselectLabel"));
            // The instance's camera places the damage numbers.
            Push("foe");
            // Waits until foe 2006 exists and is ready, before the damage message refers to it.
            Assert.True(LoginTests.Until(() => EntityManager.GetEntity(2006) != null && EntityManager.GetEntity(2006).Ready));
            Push("damage");
            // The -120 damage number has to appear in the damage panel's content.
            Assert.True(LoginTests.Until(() => Player.Describe(Player.Find("PanelManager/NORMAL/BattleDamagePanel/content")).Contains("\"-120\"")));
            // Opens a panel of the instance scene, so the leave below can be shown to destroy it.
            Assert.True(CommandConsole.Run("openui SystemSelectPanel"));

            Push("leave");
            Assert.True(LoginTests.Until(() => NetObjectManager.Scene.ConfigID == 1 && PanelManager.IsOpen("DualTouchPanel")));
            Assert.Null(Player.Find(Clone));
            Assert.Null(Player.Find("PanelManager/NORMAL/SystemSelectPanel"));
        }
        finally
        {
            Player.Logged -= onLog;
        }
        // Any exception logged during the scene changes fails the step.
        Assert.Empty(exceptions);
    }
}
