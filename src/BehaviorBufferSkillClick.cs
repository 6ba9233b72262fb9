/*
 * Casts the skill id passed as args[0] from the owner's position and facing, ending the action
 * after one send.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BehaviorBufferSkillClick : BehaviorBufferSkill
{

    public override bool OnEntry(params object[] args)
    {
        if (!base.OnEntry(args))
        {
            return false;
        }
        skillConfigID = GameConvert.IntConvert(args[0]);
        return true;
    }

    protected override void SkillUse(params object[] args)
    {
        base.SkillUse(args);
        Vector3 position = Owner.Position;
        // Facing is read at cast time, after SkillBegin may have turned the owner toward the
        // target.
        float orient = Owner.Orient;
        SendMSG(skillConfigID, orient, position.x, position.y, position.z);
        skillProgType = BehaviorBufferSkillEnum.None;
    }

}
