/*
 * Checks the client's missions against rows pushed by LoginTests' in-process server: missions
 * built from records, step progress, texts and proximity callbacks. s_world makes sure, once per
 * run, that the client is in the world. If it is not, it replays the boot and login steps, and it
 * hooks a mission-changed listener that appends (type, rule id) pairs to s_changes. Push clears
 * s_changes before sending its GM command, and Changed then plays frames until the expected pair
 * appears, so an assertion only sees changes after its own push. Enter re-sends missionEnter, so
 * each step starts from the same rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using static LoginTests;

/// <summary>
/// Missions in the world the login steps reached, against LoginTests' in-process server: those
/// of world.json's event_record_rec / event_push_rec and the scene's scene_event_rec /
/// scene_command_rec / group_info_rec (rules 5001-5004 of scene_1_mission.xml), changed by
/// `gm push mission...`. Each step first enters scene 1 again, so it starts from world.json's rows.
/// </summary>
[Collection("Missions")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class MissionTests
{
    /// <summary>
    /// Pairs of change type and rule id. The listener appends to it, Changed reads it and Push
    /// clears it.
    /// </summary>
    static readonly List<KeyValuePair<MissionEventChangedType, int>> s_changes = new List<KeyValuePair<MissionEventChangedType, int>>();

    static readonly Lazy<bool> s_world = new Lazy<bool>(() =>
    {
        // The login is replayed only when the client is not already in WorldState with a main
        // player, for instance when this collection runs without the login steps before it.
        if (!(StateControllerManager.CurrentState() is WorldState) || EntityManager.MainPlayer == null)
        {
            new BootTests().Login_TakesTheAccountAndShowsTheEnterGroup();
            LoginTests login = new LoginTests();
            login.A_NewAccount_CreateRole_RefusesAnEmptyName_ThenListsTheRole();
            login.C_ChoosingARole_EntersTheWorldWithThePreloadPanels();
        }
        // Registered inside the Lazy, so there is one listener for the whole run even though xUnit
        // creates an instance per step.
        MissionEventManager.RegisterMissionChanged((type, datas) =>
        {
            MissionEvent mission = datas[0] as MissionEvent;
            // datas[0] is either the MissionEvent itself or, otherwise, is cast to int and used as
            // the rule id directly.
            s_changes.Add(new KeyValuePair<MissionEventChangedType, int>(type, mission != null ? mission.m_ruleID : (int)datas[0]));
        });
        return true;
    });

    public MissionTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.True(s_world.Value, "the world was not entered");
    }

    static bool Changed(MissionEventChangedType type, int ruleID)
    {
        // KeyValuePair equality compares both the type and the rule id, so a ChangeMission for
        // 5001 does not satisfy an AddMission wait.
        return LoginTests.Until(() => s_changes.Contains(new KeyValuePair<MissionEventChangedType, int>(type, ruleID)));
    }

    static void Push(string name)
    {
        // Clearing before sending means a change left over from an earlier push cannot satisfy
        // Changed.
        s_changes.Clear();
        Assert.True(CommandConsole.Run("gm push " + name));
    }

    /// <summary>Scene 1 again: every held mission goes, then world.json's come back.</summary>
    static void Enter()
    {
        // Checked before the push. On the first entry nothing is held, so the || short-circuits
        // and no RemoveMission is waited for.
        bool held = MissionEventManager.FindMissionByRuleID(5001) != null;
        Push("missionEnter");
        Assert.True(!held || Changed(MissionEventChangedType.RemoveMission, 5001));
        Assert.True(Changed(MissionEventChangedType.AddMission, 5001));
        Assert.True(Changed(MissionEventChangedType.AddMission, 5004));
    }

    [Fact]
    public void A_MissionList_FromTheRecords_AddChangeRemove_AndClearedOnSceneExit()
    {
        Enter();
        MissionEvent guard = MissionEventManager.FindMissionByRuleID(5001);
        Assert.IsType<NormalMissionEvent>(guard);
        Assert.Equal(EVENT_TYPE.EVENT_STORY, guard.EventType);
        // 5001 holds steps 1 and 2 in that order, and 5003 starts with a rest count of 6 on step
        // 1.
        Assert.Equal(new[] { 1, 2 }, guard.m_missionExecutes.Select(e => e.m_exeID));
        Assert.Equal(EVENT_TYPE.EVENT_EREA, MissionEventManager.FindMissionByRuleID(5002).EventType);
        PushMissionEvent camp = Assert.IsType<PushMissionEvent>(MissionEventManager.FindMissionByRuleID(5003));
        Assert.Equal(EVENT_HOST_TYPE.EVENT_HOST_SCENE, camp.GetHostType());
        Assert.Equal(6, camp.FindExecute(1).m_restCount);

        Push("missionProgress");
        Assert.True(Changed(MissionEventChangedType.ChangeMission, 5001));
        // The step object is looked up again after the push to read its current rest count.
        Assert.Equal(2, MissionEventManager.FindMissionExecute(5001, 1).m_restCount);
        Assert.True(Changed(MissionEventChangedType.ChangeMission, 5003));
        Assert.Equal(5, camp.m_curSchedule);

        // One of 5002's two steps gone leaves the mission; both gone remove it.
        Push("missionRemove");
        Assert.True(Changed(MissionEventChangedType.RemoveMission, 5002));
        Assert.Null(MissionEventManager.FindMissionByRuleID(5002));
        Push("missionAdd");
        Assert.True(Changed(MissionEventChangedType.AddMission, 5002));
        Assert.Equal(2, MissionEventManager.FindMissionByRuleID(5002).m_missionExecutes.Count);

        // Re-entering drops the held missions and adds world.json's again. 5003's removal is
        // checked without waiting, once 5004's has arrived. 5001/1's rest count returns from 2 to
        // 3.
        Push("missionEnter");
        Assert.True(Changed(MissionEventChangedType.RemoveMission, 5004));
        Assert.Contains(new KeyValuePair<MissionEventChangedType, int>(MissionEventChangedType.RemoveMission, 5003), s_changes);
        Assert.True(Changed(MissionEventChangedType.AddMission, 5001));
        Assert.Equal(3, MissionEventManager.FindMissionExecute(5001, 1).m_restCount);
    }

    [Fact]
    public void B_GroupMainEvent_FromTheGroupInfo_FoundAgainAfterASceneChange()
    {
        // Runs twice, so the group-hosted 5004 must be found again after a second scene entry. Its
        // schedule is 1/3, compared to four decimals.
        for (int i = 0; i < 2; i++)
        {
            Enter();
            PushMissionEvent group = Assert.IsType<PushMissionEvent>(MissionEventManager.FindMissionByRuleID(5004));
            Assert.Equal(EVENT_HOST_TYPE.EVENT_HOST_GROUP, group.GetHostType());
            Assert.Equal(1f / 3, group.GetEventSchedule(), 4);
        }
    }

    [Fact]
    public void C_Proximity_GatherInAndOut_DialogPoint_TriggerPointRaisesTheEvent()
    {
        List<string> seen = new List<string>();
        MissionEventManager.OnCollectEventTriggerIn gatherIn = (exe, npc, key) => seen.Add("in " + exe.m_missionEvent.m_ruleID + "/" + exe.m_exeID);
        MissionEventManager.OnCollectEventTriggerOut gatherOut = (exe, npc, key) => seen.Add("out " + exe.m_missionEvent.m_ruleID + "/" + exe.m_exeID);
        MissionEventManager.OnDialogEventRaised dialog = (exe, npc, key) => seen.Add("dialog " + exe.m_missionEvent.m_ruleID + "/" + exe.m_exeID);
        MissionEventManager.RegisterCollectEventTriggerIn(gatherIn);
        MissionEventManager.RegisterCollectEventTriggerOut(gatherOut);
        MissionEventManager.RegisterDialogEventRaised(dialog);
        // The finally block unregisters the three callbacks even when an assertion fails, so they
        // cannot fire during later steps.
        try
        {
            Enter();
            // Right after entering, the player is outside 5002/1's gather range, which reports
            // "out".
            Assert.True(LoginTests.Until(() => seen.Contains("out 5002/1")));
            Push("missionStart");
            Assert.True(LoginTests.Until(() => seen.Contains("in 5002/1") && seen.Contains("dialog 5002/2")));
            // Its result is not asserted. It gives the repeated "in" callbacks up to 10 s, after
            // which the dialog must still have been raised only once.
            LoginTests.Until(() => seen.Count(s => s == "in 5002/1") > 3);
            Assert.Single(seen, "dialog 5002/2");

            seen.Clear();
            // Only log lines after this mark are searched, so an event raised before missionWalk
            // cannot match.
            int mark = LoginTests.ServerLog().Length;
            Push("missionWalk");
            Assert.True(LoginTests.Until(() => LoginTests.ServerLog().Skip(mark).Any(l => l.Contains("<- CUSTOM CLIENT_CUSTOMMSG_EVENT_RAISE(5001, 2)"))));
            Assert.Contains("out 5002/1", seen);
            // The walk must raise 5001's step 2 and never step 3.
            Assert.DoesNotContain(LoginTests.ServerLog().Skip(mark), l => l.Contains("CLIENT_CUSTOMMSG_EVENT_RAISE(5001, 3)"));
        }
        finally
        {
            MissionEventManager.UnRegisterCollectEventTriggerIn(gatherIn);
            MissionEventManager.UnRegisterCollectEventTriggerOut(gatherOut);
            MissionEventManager.UnRegisterDialogEventRaised(dialog);
        }
    }

    [Fact]
    public void D_Queries_TextsAndProgress_StepCompletedCallbacks()
    {
        Enter();
        MissionEvent guard = MissionEventManager.FindMissionByRuleID(5001);
        Assert.Equal(Language("mission_5001"), guard.GetRuleText());
        // Expected texts come from language keys with fixed arguments. The mission's text joins
        // its step texts with ";", spring before kill.
        string kill = GameItemUtil.FormatStringByLanguage(Language("mission_kill"), Language("30001"), "2", "5");
        string spring = GameItemUtil.FormatStringByLanguage(Language("mission_spring"), "0", "1");
        Assert.Equal(kill, MissionEventManager.FindMissionExecute(5001, 1).GetExeText());
        Assert.Equal(spring + ";" + kill, guard.GetExeText());
        // 5001 reports -1 as its schedule, while 5003 reports 0.4.
        Assert.Equal(-1f, guard.GetEventSchedule());
        Assert.Equal(0.4f, MissionEventManager.FindMissionByRuleID(5003).GetEventSchedule(), 4);

        MissionExecute gather = MissionEventManager.FindMissionExecute(5002, 1);
        CollectEventParam param;
        Assert.True(gather.IsCollectEvent(out param));
        Assert.Equal(new Vector3(-10, 0, 0), param.position);
        Assert.Equal(2f, param.range);
        // A step id that 5002 does not hold gives null rather than throwing.
        Assert.Null(MissionEventManager.FindMissionExecute(5002, 9));

        List<MissionExecute> completed = new List<MissionExecute>();
        // Both step callbacks fire when missionRemove removes 5002. The gather step is then marked
        // complete with a rest count of 0.
        gather.RegistMissionCompletedCallback(exe => completed.Add(exe));
        MissionEventManager.FindMissionExecute(5002, 2).RegistMissionCompletedCallback(exe => completed.Add(exe));
        Push("missionRemove");
        Assert.True(Changed(MissionEventChangedType.RemoveMission, 5002));
        Assert.Equal(2, completed.Count);
        Assert.Contains(gather, completed);
        Assert.True(gather.isComplete);
        Assert.Equal(0, gather.m_restCount);
    }

    [Fact]
    public void E_StepIdChangedByTheServer_TheStepIsFoundByItsOldIdAndRenamed()
    {
        Enter();
        // The server changes step 2's id to 3. The old id is no longer found, and the renamed step
        // carries x = "20" from the push.
        Push("missionStep");
        Assert.True(Changed(MissionEventChangedType.ChangeMission, 5001));
        Assert.Null(MissionEventManager.FindMissionExecute(5001, 2));
        Assert.Equal("20", MissionEventManager.FindMissionExecute(5001, 3).m_exeElement.GetProp("x"));
    }
}
