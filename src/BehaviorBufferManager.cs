/*
 * Holds one instance of each buffered action type and runs at most one at a time.
 * UseBehaviorBuffer swaps the current action, calling OnLeave on the old one and OnEntry on the
 * new. Update forwards each frame to the current action's OnUpdate. An inactive action calls back
 * into ClearCurrentBehavior on its next update, so finishing takes one frame to drop the flag and
 * one more to clear it. Actions receive their owner only when the main player's entity is created.
 */
using UnityEngine;
using System.Collections.Generic;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BehaviorBufferManager : ManagerTemplate<BehaviorBufferManager>
{

    //当前状态
    BehaviorBufferBase CurrentBehaviorBuffer;

    //行为状态
    Dictionary<BehaviorBufferType, BehaviorBufferBase> BehaviorBufferList = new Dictionary<BehaviorBufferType, BehaviorBufferBase>();

    //技能释放状态
    public BehaviorBufferBase BehaviorBuffer
    {
        get { return CurrentBehaviorBuffer; }
    }

    /// <summary>
    /// Seconds after entry before the current action may be interrupted; InitManager replaces it
    /// from config, and a configured value of zero or less falls back to 0.2.
    /// </summary>
    private float CanBreakTime = 0.2f;

    protected override void InitManager()
    {
        BehaviorBufferList.Add(BehaviorBufferType.BehaviorBufferTypeHorse, new BehaviorBufferHorse());
        BehaviorBufferList.Add(BehaviorBufferType.BehaviorBufferTypeNormalSkill, new BehaviorBufferNormalSkill());
        BehaviorBufferList.Add(BehaviorBufferType.BehaviorBufferTypeSkillClick, new BehaviorBufferSkillClick());
        BehaviorBufferList.Add(BehaviorBufferType.BehaviorBufferTypeSkillAngle, new BehaviorBufferSkillAngle());
        BehaviorBufferList.Add(BehaviorBufferType.BehaviorBufferTypeSkillPosition, new BehaviorBufferSkillPosition());
        BehaviorBufferList.Add(BehaviorBufferType.BehaviorBufferTypeSkillRevenge, new BehaviorBufferSkillRevenge());

        GameEventManager.RegisterEvent(GameEventTypes.EntityCreated, OnEntityCraete);

        CanBreakTime = GameConvert.FloatConvert(ConfigManager.Get<GlobalCfgLoader>().GetValue("BehaviorBuffer", "CanBreakTime"));
        if (CanBreakTime <= 0)
        {
            CanBreakTime = 0.2f;
        }
    }

    void OnEntityCraete(GameEventTypes eventType, object[] args)
    {
        BaseEntity entity = (BaseEntity)args[0];
        // Only the main player's creation matters; each action instance is re-initialised with
        // that entity as owner, which also clears its active flag.
        if (entity.ID != NetObjectManager.MainPlayerID)
        {
            return;
        }
        foreach (BehaviorBufferBase behavior in BehaviorBufferList.Values)
        {
            behavior.OnInit(entity);
        }
    }

    //使用技能
    public bool UseBehaviorBuffer(BehaviorBufferType type, params object[] args)
    {
        if (!BehaviorBufferList.ContainsKey(type))
        {
            Debug.LogErrorFormat("not find this behavior : {0}", type);
            return false;
        }
        BehaviorBufferBase behavior = BehaviorBufferList[type];
        //不创建同样的技能释放任务
        if (CurrentBehaviorBuffer == behavior)
        {
            // Requesting the action already running returns true without calling OnEntry again, so
            // the new arguments are dropped and the entry time is not reset.
            return true;
        }
        //销毁现有的技能释放任务
        ClearCurrentBehavior();
        CurrentBehaviorBuffer = behavior;

        if (CurrentBehaviorBuffer == null)
        {
            return false;
        }
        // The result is the new action's OnEntry result; even on false it stays the current action
        // until an update clears it.
        return CurrentBehaviorBuffer.OnEntry(args);
    }

    //是否可以使用技能打断 
    public bool CanBreakCurrentBehavior()
    {
        //空白
        if (CurrentBehaviorBuffer == null)
        {
            return true;
        }
        // Example: with CanBreakTime 0.2 and entry at 5.0, this returns false until just after
        // 5.2.
        return (Time.time - CurrentBehaviorBuffer.enterTime) > CanBreakTime;
    }

    //清空现有行包存储
    public void ClearCurrentBehavior()
    {
        if (CurrentBehaviorBuffer != null)
        {
            CurrentBehaviorBuffer.OnLeave();
        }
        CurrentBehaviorBuffer = null;
    }

    void Update()
    {
        if (CurrentBehaviorBuffer != null)
        {
            // Runs the current action once per frame; nothing happens while no action is set.
            CurrentBehaviorBuffer.OnUpdate();
        }
    }
}
