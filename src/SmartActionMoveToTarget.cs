/*
 * Walks the owner toward its current target, stopping a configured distance short of it, when the
 * target is out of skill range. It succeeds only when a move is started. It fails with no owner or
 * target, when input movement is blocked, when the target is dead, or when the target is already
 * in range.
 */
using UnityEngine;
using System.Xml;
using XLua;


[Hotfix]
public class SmartActionMoveToTarget : SmartActionBase
{
    float distance = -1;

    public SmartActionMoveToTarget()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        // A missing attribute gives 0, which replaces the field's initial -1.
        this.distance = GameConvert.FloatConvert(element.GetAttribute("distance"), 0);
        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        BaseEntity owner = args.Owner;
        BaseEntity target = null != owner ? owner.Target : null;
        if(null == target || null == owner)
        {
            return false;
        }

        if(!owner.CanInputMove())
        {
            return false;
        }

        if(target.NetObject.GetProperty<byte>("Dead", 0) > 0)
        {
            return false;
        }

        float skillDistance = 0;    
        SkillTarget skillTarget = owner.CurrentSkill;
        // Without a valid current skill, a fixed reach of 2 is used instead of the skill's ShapeX.
        if(skillTarget.isVaild)
        {
            skillDistance = skillTarget.skillMain.ShapeX;
        }
        else
        {
            skillDistance = 2;
        }

        float distance = Vector3.Distance(owner.Position, target.Position);
        if(distance > skillDistance)
        {
            // The point lies on the owner-to-target line at (distance - this.distance) from the
            // owner. With the owner at the origin, the target 10 units away and a configured 3,
            // the point is 7 units out, 3 short of the target.
            Vector3 point = Vector3.Normalize(target.Position - owner.Position) * (distance - this.distance)
                + owner.Position;
            owner.StartAutoMove(point);
            return true;
        }

        return false;
    }
}
