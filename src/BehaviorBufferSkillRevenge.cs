/*
 * Keeps casting at the owner's current target. Each Start phase auto-selects a ready shortcut
 * skill, falling back to the normal-attack combo, and checks the target is still an enemy before
 * the shared SkillBegin. In loop mode, the default, SkillUse returns to Start and restarts the
 * timer, and a Dead or Target property change on the target ends the action; with loop off it ends
 * after one cast. OnLeave removes the property-change callback.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BehaviorBufferSkillRevenge : BehaviorBufferSkill
{
    BaseEntity target;
    bool loop = true;
    bool useSkill = true;

    public override bool OnEntry(params object[] args)
    {
        base.OnEntry(args);
        // args[0], when given, sets loop; with no arguments the previous value is kept, true
        // initially.
        if (args.Length > 0)
        {
            this.loop = GameConvert.BoolConvert(args[0]);
        }
        this.target = Owner.Target;
        if (this.target == null)
        {
            return false;
        }

        // Subscribes only in loop mode, matching the unsubscribe condition in OnLeave.
        if (loop)
        {
            this.target.NetObject.RegisterPropertyChange(NetObjectPropChangeCallback);
        }

        useSkill = true;
        return true;
    }

    void NetObjectPropChangeCallback(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            case "Dead":
            case "Target":
                UseComplete();
                break;
        }
    }

    public override void OnLeave()
    {
        base.OnLeave();
        if (loop && this.target!=null)
        {
            this.target.NetObject.UnregisterPropertyChange(NetObjectPropChangeCallback);
        }
        this.target = null;
    }

    protected override void SkillBegin(params object[] args)
    {
        if ((this.target == null) || (Owner.Target == null))
        {
            skillProgType = BehaviorBufferSkillEnum.None;
            return;
        }
        if (this.useSkill)
        {
            skillConfigID = AutoSelectSkill();
        }
        if (skillConfigID <= 0)
        {
            skillConfigID = GetNormalAttackSkill();
        }
        if (skillConfigID <= 0)
        {
            skillProgType = BehaviorBufferSkillEnum.None;
            return;
        }
        // The target is re-read from the owner's Target property, separate from this.target, and
        // must be an enemy to continue.
        BaseEntity target = FindTarget(Owner);
        if (!RuleUtils.IsEnemy(Owner, target))
        {
            skillProgType = BehaviorBufferSkillEnum.None;
            return;
        }

        base.SkillBegin(args);
    }

    protected override void SkillUse(params object[] args)
    {
        base.SkillUse(args);

        Vector3 position = Owner.Position;
        // The target point falls back to the owner's own position when it has no target.
        Vector3 myTargetPositon = Owner.Position;
        if (Owner.Target != null)
        {
            myTargetPositon = Owner.Target.Position;
        }

        this.SendMSG(this.skillConfigID, UtilFormatOrient(Owner.Orient), position.x, position.y, position.z, myTargetPositon.x, myTargetPositon.y, myTargetPositon.z);
        if (!loop)
        {
            skillProgType = BehaviorBufferSkillEnum.None;
            return;
        }

        // Loop mode restarts at Start with a fresh entry time, so the next cast begins on the
        // following frame; isStart stays true, so no timeout applies.
        skillProgType = BehaviorBufferSkillEnum.Start;
        this.enterTime = UnityEngine.Time.time;
    }
}
