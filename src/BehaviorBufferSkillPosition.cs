/*
 * Casts a skill at a chosen point: args[0] is the skill id, args[1] the facing angle and args[2]
 * the point, which SkillUse sends after the owner's position as dx, dy, dz.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BehaviorBufferSkillPosition : BehaviorBufferSkill
{

    private float angle;

    private Vector3 position = Vector3.zero;

    public override bool OnEntry(params object[] args)
    {
        if (!base.OnEntry(args))
        {
            return false;
        }
        skillConfigID = GameConvert.IntConvert(args[0]);
        this.angle = GameConvert.FloatConvert(args[1]);
        // args[2] must hold a boxed Vector3; the cast unboxes it directly.
        this.position = ((Vector3)args[2]);
        return true;
    }

    protected override void SkillUse(params object[] args)
    {
        base.SkillUse(args);

        Vector3 position = Owner.Position;
        SendMSG(skillConfigID, angle, position.x, position.y, position.z, this.position.x, this.position.y, this.position.z);
        skillProgType = BehaviorBufferSkillEnum.None;
    }
}
