/*
 * Base state for one buffered player action. OnEntry stamps the entry time, stores the arguments
 * and activates it. The manager's per-frame OnUpdate then passes those arguments to OnExecute
 * until the action completes or 0.8 seconds pass. Once inactive, the next update asks the manager
 * to clear it.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BehaviorBufferBase
{

    //0.8秒 释放动作执行时间
    protected const float allTime = 0.8f;

    protected BaseEntity Owner;

    protected int priority;
    //是否激活
    public bool Activate;
    //创建的参数
    public object[] param;
    //进入时间
    public float enterTime;
	
    public virtual void OnInit(BaseEntity owner)
    {
        Owner = owner;
        priority = 0;
        Activate = false;
    }

    public virtual bool OnEntry(params object[] args)
    {
        enterTime = Time.time;
        param = args;
        Activate = true;
        return true;
    }

    public virtual void OnLeave()
    {
        this.param = null;
    }

    public virtual void OnUpdate()
    {
        if (!Activate)
        {
            MonoBehaviourSingleton<BehaviorBufferManager>.Instance.ClearCurrentBehavior();
            return;
        }
        
        // Example: entered at time 10.0, OnExecute runs each frame up to 10.8; the first update
        // after that marks the action complete.
        if ((Time.time - enterTime) > allTime)
        {
            UseComplete();
            return;
        }
        OnExecute(param);
    }

    protected void UseComplete()
    {
        this.Activate = false;
    }

    public virtual void OnExecute(params object[] args)
    {
    }
}
