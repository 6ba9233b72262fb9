/*
 * Runs smart trees on the main player in the world the login steps reached: GM startai and stopai,
 * trees parsed from XML, and the guide panel a guide tree opens. Enter builds a tree from the root
 * tag name through SmartUtils.GetSmartBase, loads it, makes the main player its owner and enters
 * it. Run then executes it once and calls OnLevel. Effects are checked by counting "<- CUSTOM"
 * lines in the shared LoginTests server log, waiting with LoginTests.Until, and stepping frames.
 * SmartNodeTests builds composite nodes directly, appends Probe leaves to their private
 * childSmartList by reflection, and checks how often each child ran.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using static LoginTests;

/// <summary>
/// Smart trees for the main player in the world the login steps reached (GM startai/stopai, trees
/// built from XML and run on the player), and the guide panel a guide tree opens; steps in name order.
/// </summary>
[Collection("Smart")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class SmartTests
{
    const string Guide = "PanelManager/NORMAL/GuidePanel/";

    /// <summary>
    /// Runs before each step and requires boot and an open world connection, since these steps use
    /// the session the login steps left.
    /// </summary>
    public SmartTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.True(LoginTests.Until(() => EntityManager.MainPlayer != null && NetworkManager.Connected), "not in the world");
    }

    /// <summary>
    /// Client requests as the server logged them; steps take a count before an action and compare
    /// it afterwards.
    /// </summary>
    static int Count(string message)
    {
        return LoginTests.ServerLog().Count(l => l.Contains("<- CUSTOM " + message));
    }

    static void Frames(float seconds)
    {
        // The predicate never holds, so this just advances frames of 1/30 s for the given number
        // of seconds.
        Player.RunUntil(() => false, 1f / 30, seconds);
    }

    /// <summary>A tree from its XML, entered with the main player as its owner.</summary>
    static SmartBase Enter(string xml, SmartArgs args)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        // The root tag picks the tree type; the same call builds nested tags into child nodes
        // during OnLoad.
        SmartBase tree = SmartUtils.GetSmartBase(doc.DocumentElement.Name);
        // The XML text is the assert message, so a failed load shows which tree did not parse.
        Assert.True(tree.OnLoad(null, doc.DocumentElement), xml);
        args.Owner = EntityManager.MainPlayer;
        tree.OnEntry(args);
        return tree;
    }

    internal static bool Run(string xml)
    {
        SmartArgs args = new SmartArgs();
        SmartBase tree = Enter(xml, args);
        // One execute, then OnLevel to leave the tree; the result is the execute's value, taken
        // before OnLevel runs.
        bool result = tree.OnExecute(args);
        tree.OnLevel(args);
        return result;
    }

    [Fact]
    public void A_StartAi_TheTreeTargetsWalksHitsAndDrinks_StopAiStopsIt()
    {
        PlayerEntity player = EntityManager.MainPlayer;
        // Away from the rest, 6 from an enemy the server made the player's target.
        Assert.True(CommandConsole.Run("gm push smartArena"));
        // Waits for the arena push: the player moved past x 39, entity 2007 exists and is already
        // the player's target.
        Assert.True(LoginTests.Until(() => player.Position.x > 39 && EntityManager.GetEntity(2007) != null && player.Target == EntityManager.GetEntity(2007)));
        BaseEntity guard = EntityManager.GetEntity(2007);
        Assert.Same(guard, RuleUtils.GetNearestEnemy(player));
        // Starting distance and skill-use count, so the waits below need the tree's own walking
        // and hitting.
        float before = Vector3.Distance(player.Position, guard.Position);
        int skills = Count("CLIENT_CUSTOMMSG_USE_SKILL");
        Assert.True(CommandConsole.Run("startai 100001"));
        Assert.True(player.HasSmart());

        // The tree walks into reach and hits.
        Assert.True(LoginTests.Until(() => Vector3.Distance(player.Position, guard.Position) < before - 1));
        Assert.True(LoginTests.Until(() => Count("CLIENT_CUSTOMMSG_USE_SKILL") > skills));

        // Hurt: the HP potion from the tool bag (view 2, slot 1).
        Assert.True(CommandConsole.Run("gm push hurt"));
        Assert.True(Received("CLIENT_CUSTOMMSG_USEITEM(2, 1)"));

        // After stopai, 1.5 s of frames must bring no further potion use.
        Assert.True(CommandConsole.Run("stopai"));
        Assert.False(player.HasSmart());
        int used = Count("CLIENT_CUSTOMMSG_USEITEM(2, 1)");
        Frames(1.5f);
        Assert.Equal(used, Count("CLIENT_CUSTOMMSG_USEITEM(2, 1)"));

        // An id without a tree runs nothing.
        Assert.True(CommandConsole.Run("startai 999"));
        Assert.False(player.HasSmart());
    }

    [Fact]
    public void A2_ArrivingWhereTheSceneWalkedThePlayer_StartsTheBattleTree()
    {
        PlayerEntity player = EntityManager.MainPlayer;
        Assert.False(player.HasSmart());
        Vector3 to = player.Position + new Vector3(3, 0, 0);
        // A walk to 3 units along x with config 0; arriving is what starts the battle tree.
        MonoBehaviourSingleton<SceneDataManager>.Instance.StartPersonalBossMove(to, 0, true);
        Assert.True(LoginTests.Until(() => player.HasSmart()));
        Assert.True(Vector3.Distance(player.Position, to) < 1);
        Assert.True(CommandConsole.Run("stopai"));
    }

    [Fact]
    public void A3_AWalkTowardAnEntityThatAppears_StopsNearIt_AndStartsTheBattleTree()
    {
        PlayerEntity player = EntityManager.MainPlayer;
        Assert.True(CommandConsole.Run("gm push smartArena"));
        // Waits for the arena position between x 39 and 41, so the walk below begins from a known
        // place.
        Assert.True(LoginTests.Until(() => player.Position.x > 39 && player.Position.x < 41));
        // Walking to x 60 for config 30002, which appears at x 52 on the way (no collide radii:
        // the walk stops within 2 of it).
        MonoBehaviourSingleton<SceneDataManager>.Instance.StartPersonalBossMove(new Vector3(60, 0, 40), 30002, true);
        Assert.True(player.IsAutoMoving);
        Assert.True(CommandConsole.Run("gm push smartTracked"));
        Assert.True(LoginTests.Until(() => player.HasSmart()));
        float d = Vector3.Distance(player.Position, EntityManager.GetEntity(2009).Position);
        // The 0.1 over the expected 2 allows for where the walk stops within a frame.
        Assert.True(d <= 2.1f, "stopped at " + d);
        Assert.True(CommandConsole.Run("stopai"));
    }

    [Fact]
    public void B_Trees_ActionsSendTheirRequests_ConditionsSeeTheirEvents()
    {
        // The item in the bag's last slot is found and used by its view id.
        Assert.True(CommandConsole.Run("gm push lastSlot"));
        // Waits until slot 40 of the tool view holds the item the push put there.
        Assert.True(LoginTests.Until(() => NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_TOOL).GetViewObject(40) != null));
        // The action finds item 10021 in view 2 by searching the bag and sends the slot it found,
        // 40.
        Assert.True(Run("<action_use_item item_id=\"10021\" view_id=\"2\" />"));
        Assert.True(Received("CLIENT_CUSTOMMSG_USEITEM(2, 40)"));
        Assert.True(Run("<node_sequence><action_store_buy index=\"3\" count=\"2\" /><action_relive relive_type=\"1\" /></node_sequence>"));
        Assert.True(Received("CLIENT_CUSTOMMSG_STORE_BUY(3, 2)"));
        Assert.True(Received("CLIENT_CUSTOMMSG_RELIVE(1)"));
        // A store buy with no count attribute makes the action return false.
        Assert.False(Run("<action_store_buy index=\"3\" />"));

        // Event conditions latch what happens after entry.
        SmartArgs args = new SmartArgs();
        // The tree is entered before the events below happen; each condition latches its event.
        SmartBase events = Enter("<node_sequence><condition_kill_npc npc_cfg=\"30001\" /><condition_open_panel panel_name=\"BackpackPanel\" />"
            + "<condition_close_panel panel_name=\"BackpackPanel\" /><condition_click_widget widget_name=\"sell\" /><condition_enter_scene scene_id=\"5,1\" is_check_current=\"1\" />"
            + "</node_sequence>", args);
        Assert.True(CommandConsole.Run("gm push smartFoe"));
        Assert.True(LoginTests.Until(() => EntityManager.GetEntity(2004) != null && EntityManager.GetEntity(2004).Ready));
        Assert.True(CommandConsole.Run("gm push smartFoeDies"));
        Assert.True(CommandConsole.Run("openui BackpackPanel"));
        Frames(0.1f);
        Assert.True(Player.Click(Player.Find("PanelManager/NORMAL/BackpackPanel/sell")));
        PanelManager.ClosePanel("SellEquipPanel");
        PanelManager.ClosePanel("BackpackPanel");
        // Polled until all five latched events have arrived; OnLevel then clears them, so
        // executing again without new events fails.
        Assert.True(LoginTests.Until(() => events.OnExecute(args)));
        events.OnLevel(args);
        Assert.False(events.OnExecute(args));

        // Owner state: joystick, target, enemy around, properties, task records.
        InputManager.UpdateAxis(InputManager.horizontalAxisName, 1f);
        Assert.True(Run("<condition_joy_stick />"));
        Assert.False(Run("<condition_joy_stick inverse=\"true\" />"));
        PlayerEntity player = EntityManager.MainPlayer;
        BaseEntity enemy = RuleUtils.GetNearestEnemy(player);
        // The Target property as the server sets it.
        player.NetObject.SetProperty("Target", 0L);
        Assert.False(Run("<condition_has_target />"));
        player.NetObject.SetProperty("Target", enemy.NetObject.ID);
        Assert.True(Run("<condition_has_target />"));
        // Within 20 of an enemy before farAway moves the player past x 50, and beyond 20 but
        // within 100 after.
        Assert.True(Run("<condition_round_enemy round=\"20\" />"));
        Assert.True(CommandConsole.Run("gm push farAway"));
        Assert.True(LoginTests.Until(() => player.Position.x > 50));
        Assert.False(Run("<condition_round_enemy round=\"20\" />"));
        Assert.True(Run("<condition_round_enemy round=\"100\" />"));
        // MaxHP ≥ HP holds, while HP > MaxHP does not, so the prop comparison is directional.
        Assert.True(Run("<condition_prop prop=\"MaxHP\" compare=\"HP\" compare_type=\"GreaterEqual\" value_type=\"Long\" />"));
        Assert.False(Run("<condition_prop prop=\"HP\" compare=\"MaxHP\" compare_type=\"Greater\" value_type=\"Long\" />"));
        InputManager.UpdateAxis(InputManager.horizontalAxisName, 0f);
        Assert.True(Run("<condition_joy_stick inverse=\"true\" />"));
        Assert.True(CommandConsole.Run("gm push tasks"));
        // Waits for the pushed task records: two accepted and one completed, which the four
        // conditions below read.
        Assert.True(LoginTests.Until(() => NetObjectManager.MainPlayer.GetRecordRowNum("TaskAccepted") == 2 && NetObjectManager.MainPlayer.GetRecordRowNum("TaskCompleted") == 1));
        Assert.True(Run("<condition_accept_task task_id=\"101\" />"));
        Assert.True(Run("<condition_task_can_submit task_id=\"102\" />"));
        Assert.True(Run("<condition_complete_task task_id=\"100\" />"));
        Assert.False(Run("<condition_task_can_submit task_id=\"101\" />"));
    }

    [Fact]
    public void C_Guide_ShowsOnTheBackpack_TheSellButtonCompletesIt_AGuideIdChangeEndsIt()
    {
        PlayerEntity player = EntityManager.MainPlayer;
        // Guide tree 100002 does nothing until the backpack opens, so half a second of frames
        // shows no guide panel.
        Assert.True(CommandConsole.Run("startai 100002"));
        Frames(0.5f);
        Assert.False(PanelManager.IsOpen("GuidePanel"));
        Assert.True(CommandConsole.Run("openui BackpackPanel"));
        Assert.True(LoginTests.Until(() => PanelManager.IsOpen("GuidePanel")));
        Assert.True(Received("CLIENT_CUSTOMMSG_TRIGGER_GUIDE"));
        Assert.True(Player.Find(Guide + "hand_root/hand").activeSelf);
        Assert.Equal(ConfigManager.Get<LanguagePackLoader>().GetConfig("guide_1_text"), Player.Find(Guide + "dialogue_root/dialogue/dialogue_Text").GetComponent<Text>().text);
        // The hand sits over the sell button, raised by its offset.
        Vector3 target = Player.Find("PanelManager/NORMAL/BackpackPanel/sell").transform.position;
        // The hand sits 40 above the sell button in world y, compared to two decimal places.
        Assert.Equal(target.y + 40, Player.Find(Guide + "hand_root").transform.position.y, 2);
        Assert.True(LoginTests.Until(() => Player.Find(Guide + "skip_button").activeSelf));

        Assert.True(Player.Click(Player.Find("PanelManager/NORMAL/BackpackPanel/sell")));
        Assert.True(Received("CLIENT_CUSTOMMSG_COMPLETE_GUIDE"));
        // Completing the step keeps the panel open; only the guide id change from guideNext closes
        // it.
        Assert.True(PanelManager.IsOpen("GuidePanel"));
        Assert.True(CommandConsole.Run("gm push guideNext"));
        Assert.True(LoginTests.Until(() => !PanelManager.IsOpen("GuidePanel")));
        // The tree saw the guide close and stopped itself.
        Assert.True(LoginTests.Until(() => !player.HasSmart()));
        PanelManager.ClosePanel("SellEquipPanel");
        PanelManager.ClosePanel("BackpackPanel");
    }

    [Fact]
    public void D_Guide_SkipSendsSkipGuide_ClosingItsPanelEndsIt()
    {
        // Sets GuideID to 1 first, and waits for it, so the tree shows the guide again.
        Assert.True(CommandConsole.Run("gm push guideFirst"));
        Assert.True(LoginTests.Until(() => NetObjectManager.MainPlayer.GetProperty<int>("GuideID") == 1));
        Assert.True(CommandConsole.Run("startai 100002"));
        Assert.True(CommandConsole.Run("openui BackpackPanel"));
        Assert.True(LoginTests.Until(() => PanelManager.IsOpen("GuidePanel") && Player.Find(Guide + "skip_button").activeSelf));
        // Skip sends its own request; closing the backpack then closes the guide panel and stops
        // the tree.
        Assert.True(Player.Click(Player.Find(Guide + "skip_button")));
        Assert.True(Received("CLIENT_CUSTOMMSG_SKIP_GUIDE"));
        PanelManager.ClosePanel("BackpackPanel");
        Assert.True(LoginTests.Until(() => !PanelManager.IsOpen("GuidePanel") && !EntityManager.MainPlayer.HasSmart()));
    }
}

/// <summary>
/// How the composite nodes run their children (probes stand for the leaves).
/// </summary>
public class SmartNodeTests
{
    /// <summary>
    /// A leaf with a fixed result that counts its OnExecute calls in Calls and its OnLevel calls in
    /// Levels.
    /// </summary>
    class Probe : SmartBase
    {
        public int Calls;
        public int Levels;
        private readonly bool m_result;

        public Probe(bool result)
        {
            m_result = result;
        }

        public override bool OnExecute(SmartArgs args)
        {
            Calls++;
            return m_result;
        }

        public override void OnLevel(SmartArgs args)
        {
            Levels++;
        }
    }

    static XmlElement Element(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.DocumentElement;
    }

    /// <summary>A node loaded from XML (ticking every time: interval -1), then given the children.</summary>
    static T Node<T>(SmartBase parent, string attributes, params SmartBase[] children) where T : SmartNodeBase, new()
    {
        T node = new T();
        // The child is an XML comment because a node with no children fails to load; comments are
        // dropped, so the node loads empty and gets only the given children.
        Assert.True(node.OnLoad(parent, Element("<node interval=\"-1\" " + attributes + "><!-- children --></node>")));
        Add(node, children);
        return node;
    }

    /// <summary>
    /// childSmartList is private, so it is reached by reflection; children run in the order they
    /// are appended.
    /// </summary>
    static void Add(SmartNodeBase node, params SmartBase[] children)
    {
        ((List<SmartBase>)typeof(SmartNodeBase).GetField("childSmartList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(node)).AddRange(children);
    }

    [Fact]
    public void Sequence_StopsAtTheFirstChildThatFails()
    {
        Probe[] p = { new Probe(true), new Probe(false), new Probe(true) };
        // true, false, true: the second child fails, the sequence returns false, and the third is
        // never called (calls 1, 1, 0).
        Assert.False(Node<SmartNodeSequence>(null, "", p).OnExecute(new SmartArgs()));
        Assert.Equal(new[] { 1, 1, 0 }, p.Select(x => x.Calls));
    }

    [Fact]
    public void Selector_StopsAtTheFirstChildThatSucceeds()
    {
        Probe[] p = { new Probe(false), new Probe(true), new Probe(true) };
        // false, true, true: the second child succeeds, so the selector returns true with calls 1,
        // 1, 0.
        Assert.True(Node<SmartNodeSelector>(null, "", p).OnExecute(new SmartArgs()));
        Assert.Equal(new[] { 1, 1, 0 }, p.Select(x => x.Calls));
        // A selector whose only child fails returns false.
        Assert.False(Node<SmartNodeSelector>(null, "", new Probe(false)).OnExecute(new SmartArgs()));
    }

    [Fact]
    public void Loop_RunsEveryChildLoopNumberTimes_WhateverItReturns()
    {
        Probe[] p = { new Probe(false), new Probe(true) };
        // With loop_number 3, both children run three times each despite the first returning
        // false, and the loop returns true.
        Assert.True(Node<SmartNodeLoop>(null, "loop_number=\"3\"", p).OnExecute(new SmartArgs()));
        Assert.Equal(new[] { 3, 3 }, p.Select(x => x.Calls));
        // Without loop_number the loop returns false even though its child succeeds.
        Assert.False(Node<SmartNodeLoop>(null, "", new Probe(true)).OnExecute(new SmartArgs()));
    }

    [Fact]
    public void OpFsm_RunsOnlyItsState_ChangeFsmLeavesItForTheNext()
    {
        SmartNodeOpFsm fsm = Node<SmartNodeOpFsm>(null, "");
        Probe first = new Probe(true);
        SmartNodeSequence state0 = Node<SmartNodeSequence>(fsm, "", first);
        SmartActionChangeFsm change = new SmartActionChangeFsm();
        Assert.True(change.OnLoad(state0, Element("<action_change_fsm index=\"1\" />")));
        Add(state0, change);
        Probe state1 = new Probe(true);
        // State 0 is a sequence of first and a change to index 1; state 1 is a single probe.
        Add(fsm, state0, state1);

        SmartArgs args = new SmartArgs();
        fsm.OnEntry(args);
        // The first execute runs only state 0: first is called and the change moves to index 1.
        // State 0 is left, which levels first once.
        Assert.True(fsm.OnExecute(args));
        Assert.Equal(1, first.Calls);
        Assert.Equal(0, state1.Calls);
        Assert.Equal(1, first.Levels);
        // The second execute runs only state 1, so first's count stays at 1.
        Assert.True(fsm.OnExecute(args));
        Assert.Equal(1, first.Calls);
        Assert.Equal(1, state1.Calls);
    }

    [Fact]
    public void Load_TagsBecomeNodes_UnknownTagsAndCommentsAreDropped_AnEmptyNodeFails()
    {
        // Tag names map to node types, and an unknown tag gives null.
        SmartBase tree = SmartUtils.GetSmartBase("node_op_fsm");
        Assert.IsType<SmartNodeOpFsm>(tree);
        Assert.Null(SmartUtils.GetSmartBase("node_no_such"));
        SmartNodeSequence seq = new SmartNodeSequence();
        // The comment and the unknown tag are dropped while loading, leaving only
        // action_stop_guide as a child.
        Assert.True(seq.OnLoad(null, Element("<node_sequence interval=\"-1\"><!-- c --><no_such_action /><action_stop_guide /></node_sequence>")));
        Assert.Single((List<SmartBase>)typeof(SmartNodeBase).GetField("childSmartList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(seq));
        // A node element with no children fails to load.
        Assert.False(new SmartNodeSequence().OnLoad(null, Element("<node_sequence />")));
    }
}
