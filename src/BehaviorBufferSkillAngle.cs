/*
 * Casts the skill in args[0] toward the angle in args[1]; SkillUse sends the owner's position with
 * that angle, which SendMSG normalizes, then ends the action.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BehaviorBufferSkillAngle : BehaviorBufferSkill
{
    //角度
    private float angle;

    public override bool OnEntry(params object[] args)
    {
        if (!base.OnEntry(args))
        {
            return false;
        }
        // Requires at least two arguments, the skill id then the angle.
        skillConfigID = GameConvert.IntConvert(args[0]);
        angle = GameConvert.FloatConvert(args[1]);
        return true;
    }

    protected override void SkillUse(params object[] args)
    {
        base.SkillUse(args);

        Vector3 position = Owner.Position;
        SendMSG(skillConfigID, angle, position.x, position.y, position.z);
        skillProgType = BehaviorBufferSkillEnum.None;
    }
}
