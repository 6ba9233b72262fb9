/*
 * Picks a skill for the owner and casts it at the current target through BehaviorBufferManager. It
 * falls back to a normal attack when no skill is chosen. A fixed only_id skill is used when one is
 * configured; otherwise the first ready skill from row 0 of the ShortcutRec record is taken. The
 * skill's shape from SkillMainCfg decides how it is aimed. Single-target skills are clicked, ball
 * and cylinder skills face the target and pass yaw plus the target position, and box skills face
 * it and pass yaw alone.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using XLua;


[Hotfix]
public class SmartActionUseSkill : SmartActionBase
{
    string onlyID = string.Empty;

    public SmartActionUseSkill()
    {
    }

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if(!base.OnLoad(parent, element))
        {
            return false;
        }

        this.onlyID = element.GetAttribute("only_id");

        return true;
    }

    /// <summary>
    /// Returns a positive ID to cast, -1 when the fixed skill is cooling down, or 0 when no
    /// shortcut skill qualifies. OnExecute treats both -1 and 0 as a fall back to the normal skill.
    /// </summary>
    int SelectSkillID(SmartArgs args)
    {
        int id = 0;
        if(!string.IsNullOrEmpty(onlyID))
        {
            id = GameConvert.IntConvert(onlyID);
            if(args.Owner.SkillIsCoolDown(id))
            {
                return -1;
            }

            return id;
        }

        List<object> skillList = new List<object>();
        if(args.Owner.NetObject.GetRecordRow("ShortcutRec", 0, ref skillList))
        {
            // Stops one short of the row's column count, so the last column is never considered.
            for(int i = 0; i < skillList.Count - 1; ++i)
            {
                // Each examined column must hold a boxed int for this unboxing cast to succeed.
                int skillID = (int)skillList[i];

                if(skillID <= 0)
                {
                    continue;
                }
                
                if(args.Owner.SkillIsCoolDown(skillID))
                {
                    continue;
                }

                // Skills that fail RuleUtils.CheckSkillExpand for this owner are passed over, just
                // like skills still cooling down.
                if (!RuleUtils.CheckSkillExpand(skillID, args.Owner))
                {
                    continue;
                }

                return skillID;
            }
        }

        return 0;
    }

    bool UseSkill(int skillID, SmartArgs args)
    {
        BaseEntity entity = args.Owner;

        if(null == entity)
        {
            return false;
        }

        BaseEntity target = entity.Target;
        if(null == target)
        {
            return false;
        }

        SkillMainCfg skillMain = ConfigManager.Get<SkillMainCfgLoader>().GetValue(skillID);
        if(null == skillMain)
        {
            return false;
        }

        // The shape is converted to SPHERE_SHAPE through its string form; Enum.Parse accepts a
        // member name or numeric text and throws ArgumentException for anything else.
        switch((SPHERE_SHAPE)System.Enum.Parse(typeof(SPHERE_SHAPE), skillMain.Shape.ToString()))
        {
            case SPHERE_SHAPE.SPHERE_SHAPE_NONE:
                {
                    return false;
                }
            case SPHERE_SHAPE.SPHERE_SHAPE_SINGLE:
                {
                    return BehaviorBufferManager.Instance.UseBehaviorBuffer(BehaviorBufferType.BehaviorBufferTypeSkillClick,
                        skillID);
                }
            case SPHERE_SHAPE.SPHERE_SHAPE_BALL:
            case SPHERE_SHAPE.SPHERE_SHAPE_CYLINDER:
                {
                    Vector3 relativeTargetVec3 = target.transform.position - entity.transform.position;
                    // The height difference is dropped so the owner turns only in the horizontal
                    // plane.
                    relativeTargetVec3.y = 0;
                    entity.SetOrient(relativeTargetVec3, true);

                    // Yaw is in radians, measured from +x toward +z: a target straight along +x
                    // gives 0, and one along +z gives π/2.
                    float yAxis = Mathf.Atan2(relativeTargetVec3.z, relativeTargetVec3.x);

                    return BehaviorBufferManager.Instance.UseBehaviorBuffer(BehaviorBufferType.BehaviorBufferTypeSkillPosition, skillID,
                        yAxis, target.transform.position);
                }
            case SPHERE_SHAPE.SPHERE_SHAPE_BOX:
                {
                    Vector3 relativeIP = target.transform.position - entity.transform.position;
                    relativeIP.y = 0;
                    entity.SetOrient(relativeIP, true);
                    float yAxis = Mathf.Atan2(relativeIP.z, relativeIP.x);

                    return BehaviorBufferManager.Instance.UseBehaviorBuffer(BehaviorBufferType.BehaviorBufferTypeSkillAngle, skillID,
                        yAxis);
                }
            case SPHERE_SHAPE.SPHERE_SHAPE_FAN:
                {
                    return false;
                }
        }

        // Shapes not handled above report success without casting anything.
        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        BaseEntity entity = args.Owner;
        if(null == entity)
        {
            return false;
        }

        int skillID = SelectSkillID(args);
        if(skillID > 0)
        {
            return UseSkill(skillID, args);
        }

        // Reached when no positive skill ID was chosen, including when the fixed skill is cooling
        // down.
        return BehaviorBufferManager.Instance.UseBehaviorBuffer(BehaviorBufferType.BehaviorBufferTypeNormalSkill);
    }
}
