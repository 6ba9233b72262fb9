using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using static LoginTests;

/// <summary>
/// Skills and combat in the world the login steps reached, against the same in-process stand-in
/// server: the battle HUD, buffered casts, the server's rule and skill messages (pushed with
/// "gm push"), floating combat text, target selection and the client-only fake skill. Steps run in
/// name order on one world; the foe (2006) comes with the first push.
/// </summary>
[Collection("Combat")]
[TestCaseOrderer("BootOrder", "Game.Tests")]
public class CombatTests
{
    const string Hud = "PanelManager/LOW/DualTouchPanel/";
    const string Damage = "PanelManager/NORMAL/BattleDamagePanel/content";
    const long Foe = 2006;

    /// <summary>
    /// xUnit builds a new instance for each test, so these checks run before every step. If boot or
    /// login failed, the step stops here instead of timing out on HUD lookups.
    /// </summary>
    public CombatTests()
    {
        Assert.True(BootTests.s_booted.Value, "the login panel did not open");
        Assert.True(LoginTests.Until(() => EntityManager.MainPlayer != null && PanelManager.IsOpen("DualTouchPanel")), "not in the world");
    }

    /// <summary>
    /// Counts lines in the server log where the client sent this message. Callers end the text with
    /// an open paren or comma to pin the argument: "CLIENT_CUSTOMMSG_USE_SKILL(1001," matches casts
    /// of skill 1001 but not of 10011.
    /// </summary>
    static int Sent(string message)
    {
        return LoginTests.ServerLog().Count(l => l.Contains("<- CUSTOM " + message));
    }

    /// <summary>
    /// Steps the player loop in fixed 1/30 s frames, so 1.5 s runs about 45 frames. The float sum
    /// can run one frame more or less. Steps use this to prove that nothing is sent within a time
    /// window.
    /// </summary>
    static void Frames(float seconds)
    {
        for (float t = 0; t < seconds; t += 1f / 30)
        {
            Player.Frame(1f / 30);
        }
    }

    /// <summary>
    /// Pushes "foe" only when entity 2006 is absent, so later steps reuse the same foe and do not
    /// push it twice. It then waits until the entity reports Ready before handing it out.
    /// </summary>
    static BaseEntity FoeEntity()
    {
        if (EntityManager.GetEntity(Foe) == null)
        {
            Push("foe");
        }
        Assert.True(Until(() => EntityManager.GetEntity(Foe) != null && EntityManager.GetEntity(Foe).Ready), "no foe");
        return EntityManager.GetEntity(Foe);
    }

    /// <summary>
    /// Returns the text of the floating combat text's container, so one Contains check finds any
    /// number currently shown.
    /// </summary>
    static string Floating()
    {
        return Player.Describe(Player.Find(Damage));
    }

    [Fact]
    public void A_Hud_ShowsTheRoleAndItsHp_AndItsAttackButtonSendsUseSkill()
    {
        NetObject player = NetObjectManager.MainPlayer;
        // The HUD must mirror the player's properties: with HP 80 and MaxHP 100 the label reads
        // "80/100".
        Assert.Equal(player.GetProperty<string>("Name"), Player.Find(Hud + "selfhp/name").GetComponent<Text>().text);
        string hp = player.GetProperty<long>("HP") + "/" + player.GetProperty<long>("MaxHP");
        Assert.Equal(hp, Player.Find(Hud + "selfhp/hp/hp_value").GetComponent<Text>().text);

        // Taken before the click, so only a cast caused by this click can pass the wait below.
        int before = Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,");
        Assert.True(Player.Click(Player.Find(Hud + "attack")));
        // The active weapon's skill (slot 1, weapon 10003), at the player's facing and position.
        Assert.True(Until(() => Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,") > before));
    }

    [Fact]
    public void A_Hud_TeamHpWhileInATeam_TheOwnBarAgainOnceTheTeamIsLeft()
    {
        Push("mapTeam");
        // Joining a team swaps the HUD from the player's own bar to the team bar. The two bars are
        // never active together.
        Assert.True(Until(() => Player.Find(Hud + "teamhp").activeSelf && !Player.Find(Hud + "selfhp").activeSelf));
        Push("mapTeamLeft");
        Assert.True(Until(() => Player.Find(Hud + "selfhp").activeSelf && !Player.Find(Hud + "teamhp").activeSelf));
        // The same when the server clears the record at once.
        Push("mapTeam");
        // Only the team bar is awaited here, because the step above already left the player's own
        // bar showing.
        Assert.True(Until(() => Player.Find(Hud + "teamhp").activeSelf));
        Push("mapSolo");
        Assert.True(Until(() => Player.Find(Hud + "selfhp").activeSelf && !Player.Find(Hud + "teamhp").activeSelf));
    }

    [Fact]
    public void B_Foe_IsAutoTargetedInTheAttackCone_ShownInTheBossPanel_AndLockedFromTheHud()
    {
        BaseEntity foe = FoeEntity();
        PlayerEntity me = EntityManager.MainPlayer;
        // The vertical part is zeroed so the player turns only in the horizontal plane toward the
        // foe, which puts it in the attack cone.
        Vector3 dir = foe.Position - me.Position;
        dir.y = 0;
        me.SetOrient(dir, true);
        // The "L" follows the foe id in the logged argument, so the match requires the foe's id as
        // the selected target.
        Assert.True(Until(() => Sent("CLIENT_CUSTOMMSG_SELECT_TARGET(" + Foe + "L") > 0), "no auto target");
        Assert.True(Until(() => PanelManager.IsOpen("TargetInfoPanel")));
        Assert.Equal("Foe", Player.Find("PanelManager/LOW/TargetInfoPanel/name").GetComponent<Text>().text);

        // The auto target above has already sent one lock, so the HUD target button must add one
        // more.
        int locks = Sent("CLIENT_CUSTOMMSG_SELECT_TARGET(" + Foe + "L");
        Assert.True(Player.Click(Player.Find(Hud + "target")));
        Assert.True(Until(() => Sent("CLIENT_CUSTOMMSG_SELECT_TARGET(" + Foe + "L") > locks));
    }

    [Fact]
    public void B_TargetPanel_ClosesWhenTheSelectedBossLeavesRange_ThoughAnotherBossIsTrackedFirst()
    {
        NetObject foe = FoeEntity().NetObject;
        Push("secondBoss");
        Assert.True(Until(() => EntityManager.GetEntity(2099) != null && EntityManager.GetEntity(2099).Ready));
        // Shrinking the first foe's ChaseRange puts it out of range, so the target panel moves on
        // to the second boss.
        foe.SetProperty("ChaseRange", 0.01f);
        Assert.True(Until(() => PanelManager.IsOpen("TargetInfoPanel")
            && Player.Find("PanelManager/LOW/TargetInfoPanel/name").GetComponent<Text>().text == "Boss2"));
        // Now the selected second boss also leaves range, and the panel has to close.
        EntityManager.GetEntity(2099).NetObject.SetProperty("ChaseRange", 0.01f);
        Assert.True(Until(() => !PanelManager.IsOpen("TargetInfoPanel")));
        Push("secondBossGone");
        Assert.True(Until(() => EntityManager.GetEntity(2099) == null));
        // Gives the first foe its range back, so the steps after this one find it in range again.
        foe.SetProperty("ChaseRange", 20f);
    }

    [Fact]
    public void C_BufferedCast_GoesIntoRangeThenSendsUseSkill_AndASkillOnCooldownIsRefused()
    {
        BaseEntity foe = FoeEntity();
        PlayerEntity me = EntityManager.MainPlayer;
        BehaviorBufferManager buffers = MonoBehaviourSingleton<BehaviorBufferManager>.Instance;
        int before = Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,");
        buffers.UseBehaviorBuffer(BehaviorBufferType.BehaviorBufferTypeSkillClick, 1001);
        Assert.True(Until(() => Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,") > before), "no cast");
        // Shows that the buffered cast first brought the player within the skill's reach of the
        // foe.
        Assert.True(ConfigManager.Get<SkillMainCfgLoader>().CheckSkillSphere(me, foe, 1001), "not in range");

        Push("cooldown");
        // Waits for any pending request to clear as well, so the refused cast below cannot be
        // blamed on an earlier send still blocking.
        Assert.True(Until(() => me.SkillIsCoolDown(1001) && !me.RequestUseSkill));
        int sent = Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,");
        buffers.UseBehaviorBuffer(BehaviorBufferType.BehaviorBufferTypeSkillClick, 1001);
        Frames(1.5f);
        // About 45 frames passed with no new cast of 1001 while it was on cooldown.
        Assert.Equal(sent, Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,"));
        // Clears the cooldown so later steps can cast 1001.
        Push("cooldownOff");
        Assert.True(Until(() => !me.SkillIsCoolDown(1001)));
    }

    [Fact]
    public void D_ServerSkill_BeginAndFlowPlayTheAction_AProjectileFlies_AndTheEndStopsIt()
    {
        BaseEntity foe = FoeEntity();
        Push("skill");
        // Checks both the entity's current skill and the animation state on layer 1, so a skill id
        // without its action does not pass.
        Assert.True(Until(() => foe.CurrentSkillID == 1001 && Player.Describe(foe.gameObject).Contains("layer1=Skill_0.Action_1")), "no skill action");
        // The flow's finish step: a rush timer of 0.5 s.
        Assert.NotNull(GameObject.Find("FlowAction-" + Foe + "-1001"));
        // 0.7 s is longer than the 0.5 s rush, so the flow object must be gone by then.
        Frames(0.7f);
        Assert.Null(GameObject.Find("FlowAction-" + Foe + "-1001"));

        Push("bullet");
        Assert.True(Until(() => GameObject.Find("trajectory_1") != null), "no projectile");
        // The launch effect must already exist once the trajectory object appears, while the
        // arrival effect may come later.
        Assert.NotNull(GameObject.Find("effect_3003"));
        Assert.True(Until(() => GameObject.Find("effect_3004") != null), "no arrival");

        Push("skillEnd");
        // -1 means no current skill, and layer 1 falls back to its empty state.
        Assert.True(Until(() => foe.CurrentSkillID == -1));
        Assert.Contains("layer1=Empty", Player.Describe(foe.gameObject));
    }

    [Fact]
    public void E_DamageBlocksAndHealing_ShowFloatingNumbers()
    {
        FoeEntity();
        Push("damage");
        LanguagePackLoader pack = ConfigManager.Get<LanguagePackLoader>();
        // The quotes stand around the whole label text, so the check needs the label "-120"
        // itself.
        Assert.True(Until(() => Floating().Contains("\"-120\"")), "no damage on the player");
        // The crit label is the language pack's FightDmg_010 format filled with 300, so it follows
        // the pack's wording.
        Assert.True(Until(() => Floating().Contains(string.Format(pack.GetConfig("FightDmg_010"), 300))), "no crit on the foe");
        Assert.True(Until(() => Floating().Contains(pack.GetConfig("FightDmg_006"))), "no miss");
        Push("heal");
        Assert.True(Until(() => Floating().Contains("\"+50\"")), "no heal");
        // Each text goes back to the pool once played.
        Frames(2f);
        Assert.DoesNotContain("-120", Floating());
    }

    [Fact]
    public void F_SkillError_IsShownToTheMainPlayer()
    {
        // Closed first, so IsOpen below proves that this push opened the panel.
        PanelManager.ClosePanel("SystemMessagePanel");
        Push("skillError");
        // Matched against the exact error text the push carries.
        Assert.True(Until(() => PanelManager.IsOpen("SystemMessagePanel")
            && Player.Describe(Player.Find("PanelManager/HIGH/SystemMessagePanel")).Contains("目标已经死亡")));
    }

    [Fact]
    public void G_FakeSkill_RunsItsRuleUntilStoppedOrDone_ThenEnds()
    {
        PlayerEntity me = EntityManager.MainPlayer;
        List<object> ended = new List<object>();
        // Records the first event argument, which is the entity whose client rule ended.
        GameEventCallback onEnd = (type, args) => ended.Add(args[0]);
        // Unregistered in finally, so the list never keeps collecting events in later steps.
        GameEventManager.RegisterEvent(GameEventTypes.ClientRuleEnd, onEnd);
        try
        {
            me.PlayFakeSkill(9001);
            Frames(0.5f);
            // Still running after half a second, because no end event has been raised.
            Assert.Empty(ended);
            me.StopCurrentFakeSkill();
            Assert.True(Until(() => ended.Count == 1));

            // An activity with nothing to start is over at once.
            me.PlayFakeSkill(9002);
            Assert.True(Until(() => ended.Count == 2));
            // Both ends carry the main player, first the stopped skill 9001 and then the empty
            // 9002.
            Assert.Equal(new object[] { me, me }, ended.ToArray());
        }
        finally
        {
            GameEventManager.UnregisterEvent(GameEventTypes.ClientRuleEnd, onEnd);
        }
    }
    [Fact]
    public void H_Hud_MedicineSlot_ShowsTheBagsPotions_AndUsesTheirSkill()
    {
        Push("potions");
        // The trigger appears only once the bag holds the pushed potions. Its label shows the
        // stack count.
        Assert.True(Until(() => Player.Find(Hud + "ItemSkill/TriggerButton").activeInHierarchy));
        Assert.Equal("3", Player.Find(Hud + "ItemSkill/TriggerButton/DeselectLabel").GetComponent<Text>().text);
        int before = Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,");
        Assert.True(Player.Click(Player.Find(Hud + "ItemSkill/TriggerButton")));
        // The potion's item skill (pubg_item_skill_cfg 10001).
        Assert.True(Until(() => Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,") > before));

        // A second stack is offered in the menu; once it leaves the bag, the menu has nothing left.
        Push("potionSpare");
        Assert.True(Until(() => Player.Find(Hud + "ItemSkill/menu").activeSelf));
        // Opening the menu shows the scroll view of further stacks.
        Assert.True(Player.Click(Player.Find(Hud + "ItemSkill/menu")));
        Assert.True(Player.Find(Hud + "ItemSkill/VerticalScrollView").activeSelf);
        Push("potionSpareGone");
        Assert.True(Until(() => !Player.Find(Hud + "ItemSkill/menu").activeSelf));
        // When the spare leaves the bag, the menu button and its open list both hide.
        Assert.False(Player.Find(Hud + "ItemSkill/VerticalScrollView").activeSelf);
    }

    [Fact]
    public void I_RuleMessage_ExecuteIdsRunOnEveryTarget_AndAHostCodeOnTheHost()
    {
        List<string> seen = new List<string>();
        GameEventCallback onMiss = (type, args) => seen.Add("miss " + args[0] + ">" + args[1]);
        GameEventCallback onDizz = (type, args) => seen.Add("dizz " + args[0] + ">" + args[1]);
        GameEventManager.RegisterEvent(GameEventTypes.SkillMiss, onMiss);
        GameEventManager.RegisterEvent(GameEventTypes.SkillDizz, onDizz);
        try
        {
            // host, rule, isSndList false, withExecuteID, no custom params, one host entry (custom
            // code DIZZ); one execute id (custom code MISS); then the plain targets.
            QuickVarList msg = QuickVarList.Get();
            msg.Clear();
            // The 0x8000 flag is set on both codes. The host entry should raise dizz on the host
            // itself (2006>2006). The execute id should run miss once for each plain target, 1001
            // and 2002, in message order.
            foreach (object v in new object[] { Foe, 1001, false, true, false, 1, false, 0x8000 | 221, 1, 0x8000 | 220, 1001L, 2002L })
            {
                msg.WriteObject(v);
            }
            RuleProtocolProcessor.OnRuleMessageProcessor(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_RULE_SEND, msg);
            // A few frames let the processor's work and the event callbacks run before the
            // handlers are removed.
            Frames(0.1f);
        }
        finally
        {
            GameEventManager.UnregisterEvent(GameEventTypes.SkillMiss, onMiss);
            GameEventManager.UnregisterEvent(GameEventTypes.SkillDizz, onDizz);
        }
        Assert.Equal(new[] { "dizz 2006>2006", "miss 2006>1001", "miss 2006>2002" }, seen.ToArray());
    }

    [Fact]
    public void J_CastRules_NoTargetStyle_HelpfulOnNoFriend_BreakLevel_AndWalkingInFromAfar()
    {
        PlayerEntity me = EntityManager.MainPlayer;
        BehaviorBufferManager buffers = MonoBehaviourSingleton<BehaviorBufferManager>.Instance;
        // Skill 1003 (style 6) is cast at once without a target: the player does not go anywhere.
        Vector3 at = me.Position;
        int castsBefore = Sent("CLIENT_CUSTOMMSG_USE_SKILL(1003,");
        // Clearing before each buffered cast keeps a behavior left from an earlier cast from
        // running first.
        buffers.ClearCurrentBehavior();
        buffers.UseBehaviorBuffer(BehaviorBufferType.BehaviorBufferTypeSkillClick, 1003);
        Assert.True(Until(() => Sent("CLIENT_CUSTOMMSG_USE_SKILL(1003,") > castsBefore));
        // The exact position is compared, so even a small step toward a target fails.
        Assert.Equal(at, me.Position);
        // A sent cast blocks the next one until the server answers or a second has passed.
        Assert.True(Until(() => !me.RequestUseSkill));

        // Skill 1002 helps: with no friendly target it is dropped.
        int helpful = Sent("CLIENT_CUSTOMMSG_USE_SKILL(1002,");
        buffers.ClearCurrentBehavior();
        buffers.UseBehaviorBuffer(BehaviorBufferType.BehaviorBufferTypeSkillClick, 1002);
        // A full second with no new 1002 cast shows the skill was dropped, not just delayed.
        Frames(1f);
        Assert.Equal(helpful, Sent("CLIENT_CUSTOMMSG_USE_SKILL(1002,"));

        // While the player's own skill 1001 (break level 1) runs, 1001 waits; 1003 (level 3) breaks it.
        Push("playerSkill");
        Assert.True(Until(() => me.CurrentSkillID == 1001));
        int again = Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,");
        buffers.ClearCurrentBehavior();
        // Skill 1001 is running, so its own recast must wait.
        buffers.UseBehaviorBuffer(BehaviorBufferType.BehaviorBufferTypeSkillClick, 1001);
        Frames(1f);
        Assert.Equal(again, Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,"));
        int breaks = Sent("CLIENT_CUSTOMMSG_USE_SKILL(1003,");
        buffers.ClearCurrentBehavior();
        buffers.UseBehaviorBuffer(BehaviorBufferType.BehaviorBufferTypeSkillClick, 1003);
        Assert.True(Until(() => Sent("CLIENT_CUSTOMMSG_USE_SKILL(1003,") > breaks));
        // The breaking cast has to release its request block before the skill end is pushed.
        Assert.True(Until(() => !me.RequestUseSkill));
        Push("playerSkillEnd");
        Assert.True(Until(() => me.CurrentSkillID == -1));

        // Beyond the rush distance the player walks to its nearest enemy before casting.
        Push("faraway");
        // The push moves the player beyond x 100, farther from its enemies than the rush distance.
        Assert.True(Until(() => me.Position.x > 100));
        BaseEntity enemy = RuleUtils.GetNearestEnemy(me);
        float far = RuleUtils.GetEntityDistance(me, enemy);
        int walked = Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,");
        buffers.ClearCurrentBehavior();
        buffers.UseBehaviorBuffer(BehaviorBufferType.BehaviorBufferTypeSkillClick, 1001);
        Frames(1f);
        // After one second the player must be at least 0.5 units closer and still have sent no
        // cast.
        Assert.InRange(RuleUtils.GetEntityDistance(me, enemy), 0, far - 0.5f);
        Assert.Equal(walked, Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,"));
        // Clears the buffer and stops every kind of movement before "home", so the player is not
        // still walking to the enemy afterward.
        buffers.ClearCurrentBehavior();
        me.StopAutoMove();
        me.StopMove();
        Push("home");
        // Waits until the player is back near the origin, where the later steps expect it.
        Assert.True(Until(() => me.Position.x < 1));
    }

    /// <summary>
    /// Reads the active weapon slot as the server property holds it. Slot 1 is the gun and slot 5
    /// the throwable.
    /// </summary>
    static int ActiveWeapon()
    {
        return NetObjectManager.MainPlayer.GetProperty<int>("ActiveWeapon", 0);
    }

    [Fact]
    public void K_WeaponPad_SwitchesToTheThrowableAndBack_AndAnEmptyMagazineReloadsFirst()
    {
        const string w1 = Hud + "WeaponPad/w1/";
        // Opening, the HUD made slot 1 (weapon 10003) active and loaded it with its reload skill.
        Assert.True(Received("CLIENT_CUSTOMMSG_CHANGE_WEAPONE(1)"));
        Assert.True(Received("CLIENT_CUSTOMMSG_USE_SKILL(1011,"));
        Assert.True(Until(() => ActiveWeapon() == 1));
        int carried = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG).CountViewObjectConfigID(10040);
        // The label shows the magazine over the carried count of item 10040: with 90 carried it
        // reads "30/90".
        Assert.Equal("30/" + carried, TextOf(w1 + "Weapon_1/Text"));

        // The throwable in slot 5 shows the bag's count; the attack throws it (skill 1012).
        Assert.True(Player.Find(Hud + "bomb").activeSelf);
        Assert.Equal("3", TextOf(Hud + "bomb/Image/Text"));
        Click(Hud + "bomb");
        Assert.True(Until(() => ActiveWeapon() == 5));
        int thrown = Sent("CLIENT_CUSTOMMSG_USE_SKILL(1012,");
        Click(Hud + "attack");
        Assert.True(Until(() => Sent("CLIENT_CUSTOMMSG_USE_SKILL(1012,") > thrown));
        // The throw has to release the request block before the weapon switch below.
        Assert.True(Until(() => !EntityManager.MainPlayer.RequestUseSkill));

        // Back to the gun: its skill again.
        Click(w1 + "Weapon_1");
        Assert.True(Until(() => ActiveWeapon() == 1));
        // A full magazine hides the reload label.
        Assert.False(Player.Find(w1 + "reload").activeSelf);
        int shots = Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,");
        Click(Hud + "attack");
        Assert.True(Until(() => Sent("CLIENT_CUSTOMMSG_USE_SKILL(1001,") > shots));

        // An empty magazine shows the reload label; the next attack reloads, then fires.
        Push("clipEmpty");
        Assert.True(Until(() => Player.Find(w1 + "reload").activeSelf));
        Assert.Equal("0/" + carried, TextOf(w1 + "Weapon_1/Text"));
        // The log length marks where this attack starts, so only the messages it caused are
        // checked for order.
        int before = ServerLog().Length;
        Click(Hud + "attack");
        Assert.True(Until(() => ServerLog().Skip(before).Any(l => l.Contains("USE_SKILL(1001,"))));
        string[] sent = ServerLog().Skip(before).Where(l => l.Contains("<- CUSTOM CLIENT_CUSTOMMSG_USE_SKILL(")).ToArray();
        // The reload skill is sent before the shot. The wait above ensures at least two casts are
        // in the list.
        Assert.Contains("USE_SKILL(1011,", sent[0]);
        Assert.Contains("USE_SKILL(1001,", sent[1]);
        // Refills the magazine so the reload label hides again.
        Push("clipFull");
        Assert.True(Until(() => !Player.Find(w1 + "reload").activeSelf));
    }

    [Fact]
    public void L_MatchInfo_PlayersLeft_Kills_TheKillFeed_AndTheSeedCountdown()
    {
        const string info = Hud + "BattleNumInfo/";
        Push("matchFight");
        // Both the kill counter and the players-left count must come from the fight push.
        Assert.True(Until(() => Player.Find(info + "kill").activeSelf && TextOf(info + "left/num") == "15"));
        // The countdown belongs only to the seed phase, so it stays hidden during the fight.
        Assert.False(Player.Find(Hud + "CountDown").activeSelf);
        Push("rival");
        Assert.True(Until(() => EntityManager.GetEntity(1003) != null));
        // Rival's death, then the feed: the player's kill of Rival and a death outside the safe
        // area. One kill, counted once.
        Push("kill");
        // The death and the feed come back to back. The count below must still be 1, so the kill
        // is not counted twice.
        Push("kills");
        Assert.True(Until(() => Player.Describe(Player.Find(Hud + "PKMessage/content")).Contains("Wanderer " + Language("out_of_safe"))));
        Assert.Equal("1", TextOf(info + "kill/num"));
        string feed = Player.Describe(Player.Find(Hud + "PKMessage/content"));
        Assert.Contains(NetObjectManager.MainPlayer.GetProperty<string>("Name") + " " + Language("kill_hit") + " Rival", feed);
        Assert.Contains("Wanderer " + Language("out_of_safe"), feed);

        // A match entered in its seed phase counts rule 999001's wait down from the scene's StartTime.
        Push("matchSeed");
        Assert.True(Until(() => PanelManager.IsOpen("DualTouchPanel") && Player.Find(Hud + "CountDown").activeInHierarchy
            && TextOf(Hud + "CountDown/GameObject/num") != string.Empty));
        // A number is shown only once the countdown has data, so parsing waits for non-empty text.
        int first = int.Parse(TextOf(Hud + "CountDown/GameObject/num"));
        // A wide band, because time passes between the push and this read.
        Assert.InRange(first, 20, 30);
        Assert.Equal("25", TextOf(info + "left/num"));
        // A smaller value shows the countdown is ticking, not just set once.
        Assert.True(Until(() => int.Parse(TextOf(Hud + "CountDown/GameObject/num")) < first));
    }
}
