/*
 * Exercises the replicated object store, the rule tables, a rule message and the toxin circle
 * directly, without entering the world. The static constructor creates the event and config
 * singletons once for the class. The store tests build NetObject and NetView by hand and feed them
 * QuickVarLists made by List. The rule message and toxin circle tests go through GameEventManager,
 * waiting for or raising its events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The replicated object store (NetObject, NetView), the rule tables, the server's rule messages
// and the toxin circle.
[Collection("Config")]
public class NetTests
{
    /// <summary>
    /// Runs once before the first case; event registration and ConfigManager.Get need these
    /// instances.
    /// </summary>
    static NetTests()
    {
        MonoBehaviourSingleton<GameEventManager>.CreateInstance();
        MonoBehaviourSingleton<ConfigManager>.CreateInstance();
    }

    /// <summary>
    /// Cleared first so the list holds only the given values, in order, whatever Get returns.
    /// </summary>
    private static QuickVarList List(params object[] values)
    {
        QuickVarList list = QuickVarList.Get();
        list.Clear();
        foreach (object v in values) list.WriteObject(v);
        return list;
    }

    [Fact]
    public void VirtualRecordRowsAreAppendedThenOverwrittenWhole()
    {
        NetObject player = new NetObject(7L, 0);
        // name, start row, column count, then two rows of three columns
        QuickVarList add = List("bag_rec", 0, 3, 1, "a", 10, 2, "b", 20);
        // The same list is read from index 3 for the first row and from index 6 for the second,
        // each three columns wide, past the name, start row and column count.
        player.AddRecordRow("bag_rec", add, 3, 3);
        player.AddRecordRow("bag_rec", add, 6, 3);
        QuickVarList update = List("bag_rec", 1, 3, 5, "e", 50);
        // The update replaces row 1 with 5, "e", 50 taken from index 3 of its list, while row 0
        // keeps "a" in column 1.
        Assert.True(player.SetRecordRow("bag_rec", 1, update, 3, 3));

        List<object> row = new List<object>();
        Assert.True(player.GetRecordRow("bag_rec", 1, ref row));
        Assert.Equal(new object[] { 5, "e", 50 }, row.ToArray());
        Assert.Equal("a", player.GetRecordValue("bag_rec", 0, 1));
    }

    [Fact]
    public void ViewCountsFollowTheAmountOfItsObjects()
    {
        NetView bag = new NetView((long)E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG, 4);
        NetObject potions = new NetObject(1L, 2040);
        potions.SetProperty("Amount", 3);
        List<NetViewChangeTypes> changes = new List<NetViewChangeTypes>();
        bag.RegisterViewChange((view, type, i0, i1, obj) => changes.Add(type));

        bag.AddViewObject(2, potions);
        bag.AddViewObject(3, new NetObject(2L, 2040));   // no Amount: counts as 1
        // Changed after the add, yet the count uses it: 5 plus 1 for the object without Amount
        // gives 6.
        potions.SetProperty("Amount", 5);
        Assert.Equal(6, bag.CountViewObjectConfigID(2040));

        bag.MoveViewObject(2, 4);
        Assert.Equal(4, bag.IndexOf(potions));
        bag.RemoveViewObject(4);
        // After the potions move to slot 4 and that slot is removed, only the object without
        // Amount is left, counting 1.
        Assert.Equal(1, bag.CountViewObjectConfigID(2040));
        // SetProperty raised no view change; only the two adds, the move and the remove appear.
        Assert.Equal(new[] { NetViewChangeTypes.Add, NetViewChangeTypes.Add, NetViewChangeTypes.Move, NetViewChangeTypes.Remove }, changes.ToArray());
    }

    [Fact]
    public void AnObjectAddedIntoAFilledSlotReplacesTheOldOne()
    {
        NetView bag = new NetView((long)E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG, 4);
        NetObject old = new NetObject(1L, 2040);
        old.SetProperty("Amount", 3);
        bag.AddViewObject(2, old);
        bag.AddViewObject(2, new NetObject(2L, 2040));
        // The second add in slot 2 leaves one child, the new object, which counts 1, and the old
        // object is no longer found.
        Assert.Equal(1, bag.ChildCount);
        Assert.Equal(1, bag.CountViewObjectConfigID(2040));
        Assert.Equal(-1, bag.IndexOf(old));
    }

    [Fact]
    public void RuleFilesLoadIntoRulesFoundByIdScriptAndScene()
    {
        RuleConfigCfgLoader rules = ConfigManager.Get<RuleConfigCfgLoader>();
        Assert.NotNull(rules.GetRuleCfgByID(1001));
        Assert.Equal(new List<int> { 3001 }, rules.GetExecutePropertyValueList(1001, 1, "effects"));
        List<RuleCfg> events = rules.GetRuleEventByScene(1);
        Assert.Single(events);
        Assert.Equal(2001, events[0].ID);
        // A scene without rule events gives an empty list.
        Assert.Empty(rules.GetRuleEventByScene(3));
    }

    [Fact]
    public void RuleMessageDamageBlockRaisesSkillDamageWithHostAndTargetSwappedByFromTo()
    {
        object[] seen = null;
        GameEventCallback onDamage = (type, args) => seen = args;
        GameEventManager.RegisterEvent(GameEventTypes.SkillDamage, onDamage);
        try
        {
            // host, rule, isSndList, withExecuteID, isCustomParam, hostsize; then one target:
            // ident, from_to, sndHurt, sndHost, is_val, is_par, is_cir, damage
            QuickVarList msg = List(11L, 1001, true, false, false, 0, 22L, true, true, false, true, false, true, 345);
            RuleProtocolProcessor.OnRuleMessageProcessor(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_RULE_SEND, msg);
            // Drives up to 10 frames of 0.02 s, stopping as soon as the event has been seen.
            for (int i = 0; i < 10 && seen == null; i++) StandIn.Player.Frame(0.02f);
        }
        finally
        {
            GameEventManager.UnregisterEvent(GameEventTypes.SkillDamage, onDamage);
        }
        // Target 22 comes before host 11, swapped because from_to is true.
        Assert.Equal(new object[] { 22L, 11L, true, false, true, 345 }, seen);
    }

    [Fact]
    public void ToxinCircleFollowsTheSceneCircleProperties()
    {
        MonoBehaviourSingleton<NetworkManager>.CreateInstance();
        MonoBehaviourSingleton<NetObjectManager>.CreateInstance();
        MonoBehaviourSingleton<ToxinCircleManager>.CreateInstance();
        GameEventManager.RaiseEventSync(GameEventTypes.EnterScene, 1);
        NetObjectManager.Scene.SetProperty("CircleX", 10f);
        NetObjectManager.Scene.SetProperty("CircleZ", -4f);
        NetObjectManager.Scene.SetProperty("CircleRadius", 50f);

        Transform circle = GameObject.Find("ToxinCircle").transform;
        Assert.Equal(new Vector3(10f, 0f, -4f), circle.position);
        // x and z are 100, twice the radius of 50.
        Assert.Equal(new Vector3(100f, 40f, 100f), circle.localScale);
        // Leaves the scene entered at the start of the case.
        GameEventManager.RaiseEventSync(GameEventTypes.ExitScene);
    }
}
