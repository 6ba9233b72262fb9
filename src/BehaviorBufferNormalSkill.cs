/*
 * Casts the owner's next normal attack: OnEntry picks the combo skill through
 * GetNormalAttackSkill, and SkillUse sends it from the owner's position and normalized facing,
 * then ends the action.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BehaviorBufferNormalSkill : BehaviorBufferSkill
{
    public override bool OnEntry(params object[] args)
    {
        if (!base.OnEntry(args))
        {
            return false;
        }
        skillConfigID = GetNormalAttackSkill();
        return true;
    }

    protected override void SkillUse(params object[] args)
    {
        base.SkillUse(args);

        Vector3 position = Owner.Position;
        this.SendMSG(skillConfigID, UtilFormatOrient(Owner.Orient), position.x, position.y, position.z);
        this.skillProgType = BehaviorBufferSkillEnum.None;
    }
}
