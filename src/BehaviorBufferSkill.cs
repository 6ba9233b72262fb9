/*
 * Shared skill-casting flow driven by a small state machine in skillProgType. OnEntry starts at
 * CheckTarget, which looks up or requests a target. Start then runs SkillBegin, which checks
 * cooldown and break rules, settles the target, and either casts at once or moves the owner into
 * range; Moving switches to UseSkill on arrival. Subclasses fill in SkillUse to send the cast and
 * set None, which completes the action. Until SkillBegin gets past its checks the 0.8 second
 * timeout applies; afterwards the action runs until it reaches None.
 */
using UnityEngine;
using System.Collections.Generic;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BehaviorBufferSkill : BehaviorBufferBase
{

    protected BehaviorBufferSkillEnum skillProgType;

    private SkillMainCfgLoader loader;

    protected BaseEntity targetEntity;

    protected int skillConfigID;

    /// <summary>
    /// Seconds within which a follow-up normal attack continues the combo; default 4, replaced from
    /// the NormalSkill Interval config when that value is non-empty.
    /// </summary>
    private float skillInterval = 4;

    /// <summary>
    /// Set once SkillBegin has run past CanUse; from then on OnUpdate no longer enforces the 0.8
    /// second timeout.
    /// </summary>
    protected bool isStart;

    private bool IsNeedBindPoint;
	
	/// <summary>
	/// 每次技能检查时判断是否重新获取过Target
	/// </summary>
	bool hasRequestTarget;
	
    public override void OnInit(BaseEntity owner)
    {
        base.OnInit(owner);

        string value = ConfigManager.Get<GlobalCfgLoader>().GetValue("NormalSkill", "Interval");
        if (!string.IsNullOrEmpty(value))
        {
            //时间间隔
            skillInterval = GameConvert.FloatConvert(value);
        }
        loader = ConfigManager.Get<SkillMainCfgLoader>();
    }

    public override bool OnEntry(params object[] args)
    {
        if (!base.OnEntry(args))
        {
            return false;
        }

		// Reset on every entry so CheckTarget asks the server for a target at most once per cast.
		hasRequestTarget = false;
        skillProgType = BehaviorBufferSkillEnum.CheckTarget;
        isStart = false;
        return true;
    }

    //执行准备
    public override void OnUpdate()
    {
        if (!Activate)
        {
            MonoBehaviourSingleton<BehaviorBufferManager>.Instance.ClearCurrentBehavior();
            return;
        }
        // Only the preparation phase is time-limited; a cast walking toward its target may run
        // well past 0.8 seconds.
        if (!isStart)
        {
            //准备期时间过长释放
            if ((Time.time - enterTime) > allTime)
            {
                UseComplete();
                return;
            }
            OnExecute(param);
            return;
        }
        OnExecute(param);
    }

    public override void OnExecute(params object[] args)
    {
        base.OnExecute(args);

        if (Owner == null)
        {
            UseComplete();
            return;
        }

        // Each update runs the handler for the current phase; a handler advances by assigning
        // skillProgType, and the new phase runs on the following frame.
        switch (skillProgType)
        {
            //技能使用结束
            case BehaviorBufferSkillEnum.None:
                {
                    UseComplete();
                }
                break;
            //检查目标
            case BehaviorBufferSkillEnum.CheckTarget:
                {
                    CheckTarget(args);
                }
                break;
            //技能开始
            case BehaviorBufferSkillEnum.Start:
                {
                    SkillBegin(args);
                }
                break;
            //移动
            case BehaviorBufferSkillEnum.Moving:
                {
                    SkillMoving(args);
                }
                break;
            //冲锋
            case BehaviorBufferSkillEnum.Rush:
                {
                    SkillRush(args);
                }
                break;
            //执行技能
            case BehaviorBufferSkillEnum.UseSkill:
                {
                    SkillUse(args);
                }
                break;
            //技能释放结束
            case BehaviorBufferSkillEnum.End:
                {
                    SkillEnd(args);
                }
                break;
            default:
                break;
        }

    }

    //寻找目标
    protected BaseEntity FindTarget(BaseEntity entity)
    {
        // Reads the owner's networked Target id (0 when absent) and resolves it to an entity.
        long targetId = entity.NetObject.GetProperty<long>("Target", 0);
        return EntityManager.GetEntity<BaseEntity>(targetId);
    }

    //转换方向值
    protected float UtilFormatOrient(float orient)
    {
        // Adds one full turn to a negative radian angle, e.g. -π/2 becomes 3π/2 (about 4.712);
        // non-negative values pass through unchanged.
        if (orient < 0)
        {
            orient += 2*Mathf.PI;
        }
        return orient;
    }

    //自动使用技能
    protected int AutoSelectSkill()
    {
        // Scans row 0 of ShortcutRec for the first skill id that is positive, off cooldown and
        // passes RuleUtils.CheckSkillExpand; returns 0 when none qualifies or the row can't be
        // read.
        List<object> shortCutRecList = new List<object>();
        if (Owner.NetObject.GetRecordRow("ShortcutRec", 0, ref shortCutRecList))
        {
            for (int i = 0; i < shortCutRecList.Count - 1; ++i)
            {
                int skillId = (int)shortCutRecList[i];
                if (skillId <= 0)
                {
                    continue;
                }
                //不在冷却中
                if (Owner.SkillIsCoolDown(skillId))
                {
                    continue;
                }
                //不达馁技能使用条件
                if (!RuleUtils.CheckSkillExpand(skillId, Owner))
                {
                    continue;
                }
                return skillId;
            }
        }
        return 0;
    }

    //获取普通攻击
    protected int GetNormalAttackSkill()
    {

        List<int> skillList = new List<int>();

        // Collects the combo sequence of attack skill ids for the owner's profession, in config
        // order.
        List<TransferProfessionSkill> normalList = ConfigManager.Get<TransferProfessionCfgLoader>().GetTransferProfessionAttackSkill(Owner);
        if(normalList != null)
        {
            for(int i=0;i< normalList.Count;i++)
            {
                skillList.Add(normalList[i].skillID);
            }
        }

        int orignSkillId = this.Owner.SkillPrevious.skillID;
        int orignIdnex = GetNormalSkillIndex(skillList, orignSkillId);
        int skillIndex = 0;
        // The combo continues only when the previous skill is in the sequence and was used within
        // skillInterval; otherwise it restarts at the first skill. Example with 101, 102, 103:
        // previous 102 within the interval gives 103, previous 103 wraps to 101, and an expired or
        // unrelated previous skill gives 101.
        if (orignIdnex >= 0 && (Time.time - this.Owner.SkillPrevious.skillTime) < skillInterval)
        {
            if (orignIdnex + 1 >= skillList.Count)
            {
                skillIndex = 0;
            }
            else
            {
                skillIndex = orignIdnex + 1;
            }
        }
        return skillList[skillIndex];
    }

    //获取技能位置
    int GetNormalSkillIndex(List<int> list, int skillID)
    {
        // Linear search returning the first index of skillID, or -1 when absent.
        for (int i = 0; i < list.Count; i++)
        {
            if (skillID == list[i])
            {
                return i;
            }
        }
        return -1;
    }

    //发送消息
    protected void SendMSG(int skillConfig, float orient, float x, float y, float z)
    {
        // Flags the owner as having a pending skill request before the message goes out.
        Owner.RequestUseSkill = true;

        orient = UtilFormatOrient(orient);

        SkillMainCfg skillMainCfg = loader.GetValue(skillConfig);
        // When the skill's config names a bind point and the owner is a player, the cast is sent
        // from that bind point's world position instead of the given coordinates; if the point
        // can't be found an error is logged and the given coordinates are used.
        if (skillMainCfg != null
            && !string.IsNullOrEmpty(skillMainCfg.BindPoint)
            && Owner is PlayerEntity)
        {
            Transform bindPoint = ((PlayerEntity)Owner).FindBindPoint(skillMainCfg.BindPoint);

            if (bindPoint != null)
            {
                Vector3 bindPosition = bindPoint.position;
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USE_SKILL, skillConfig, orient,
                    bindPosition.x, bindPosition.y, bindPosition.z);
                return;
            }
            else                
            {                
                Debug.LogError(string.Format("没有找到挂点:{0}", skillMainCfg.BindPoint));            
            }
        }

        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USE_SKILL, skillConfig, orient,
            x, y, z);

		//添加记录，过一定时间后如果缺少对应的服务器属性创建，则重新请求使用技能
		SkillDelayRecord.RecordSkillRequest(skillConfig);
    }

    //发送消息
    protected void SendMSG(int skillConfig, float orient, float x, float y, float z, float dx, float dy, float dz)
    {
        // Same flow as the five-value overload, with the extra point dx, dy, dz appended to
        // whichever message is sent.
        Owner.RequestUseSkill = true;

        orient = UtilFormatOrient(orient);

        SkillMainCfg skillMainCfg = loader.GetValue(skillConfig);
        if (skillMainCfg != null
            && !string.IsNullOrEmpty(skillMainCfg.BindPoint)
            && Owner is PlayerEntity)
        {
            Transform bindPoint = ((PlayerEntity)Owner).FindBindPoint(skillMainCfg.BindPoint);


            if (bindPoint != null)
            {
                Vector3 bindPosition = bindPoint.position;
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USE_SKILL, skillConfig, orient,
                    bindPosition.x, bindPosition.y, bindPosition.z, dx, dy, dz);
                return;
            }
            else
            {
                Debug.LogError(string.Format("没有找到挂点:{0}", skillMainCfg.BindPoint));
            }

        }

        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USE_SKILL, skillConfig, orient,
            x, y, z, dx, dy, dz);

		//添加记录，过一定时间后如果缺少对应的服务器属性创建，则重新请求使用技能
		SkillDelayRecord.RecordSkillRequest(skillConfig);
    }

    //寻找目标
    protected virtual void CheckTarget(params object[] args)
    {
        SkillMainCfg skillConfig = loader.GetValue(skillConfigID);
        // Only skills with FightStyle 0, or with no config, look for a target here; others go
        // straight to Start.
        if((skillConfig == null || skillConfig.FightStyle == 0)) //范围攻击可以没有Target
        {        

            this.targetEntity = FindTarget(Owner);
            // On the first pass a missing target still sets Start; once a target has been
            // requested, a missing target just waits for a later frame.
            if(targetEntity == null)
            {
                //没有目标
                if(!hasRequestTarget )
				{
					skillProgType = BehaviorBufferSkillEnum.Start;
				}
				else
					return ;
            }

            if(!RuleUtils.IsEnemy(Owner, targetEntity))
            {
				// A non-enemy target triggers one server request for automatic selection; this
				// branch itself does not advance the phase, so later frames check again.
				if(!hasRequestTarget)
				{
					hasRequestTarget = true;
					Owner.RequestSelectTarget(0, false);//告知服务器我要自动选中对象
				}

				return;
            }
        }
        skillProgType = BehaviorBufferSkillEnum.Start;
    }

    //技能开始
    protected virtual void SkillBegin(params object[] args)
    {
        // While cooldown or break rules block the cast, SkillBegin retries each frame and isStart
        // stays false, so the 0.8 second timeout can still end the action.
        if(!CanUse(args))
        {
            return;
        }

        Owner.StopMove();

        SkillMainCfg skillConfig = loader.GetValue(skillConfigID);
        SkillFightType fightType = (SkillFightType)skillConfig.FightStyle;
        //需要目标
        bool needTarget = true;
        switch(fightType)
        {
            //敌对
            case SkillFightType.SkillFightTypeBaleful:
                {
                    //如果目标是敌人,就不需要更新
                    if(!RuleUtils.IsEnemy(Owner, targetEntity))
                    {
                        // For hostile skills a non-enemy target is replaced by the owner's freshly
                        // chosen attack target; when none is found the cast goes on without a
                        // target.
                        long targetID = Owner.UpdateAttackTarget(true);
                        if (targetID > 0)
                        {
                            targetEntity = EntityManager.GetEntity(targetID);
                        }
                        else
                        {
                            targetEntity = null;
                            needTarget = false;
                        }
                    }
                }
                break;
            //友方
            case SkillFightType.SkillFightTypeHelpful:
                {
                    if(!RuleUtils.IsFriend(Owner, targetEntity))
                    {
                        // A helpful skill aimed at a non-friend ends the action without casting;
                        // this return leaves isStart false.
                        skillProgType = BehaviorBufferSkillEnum.None;
                        return;
                    }
                }
                break;
        }

        // Skills with SkillStyle 6 drop the target, so they take the no-target branches below.
        if(skillConfig.SkillStyle == 6)
        {
            targetEntity = null;
        }

        //射线
        if(targetEntity != null)
        {
            // In range: the owner turns toward the target on the horizontal plane (y zeroed) and
            // the cast goes out next frame.
            if(needTarget == false || loader.CheckSkillSphere(Owner, targetEntity, skillConfigID))
            {
                if(needTarget == true)
                {
                    Vector3 dir = targetEntity.transform.position - Owner.transform.position;
                    dir.y = 0;
                    Owner.SetOrient(dir,true);
                }

                skillProgType = BehaviorBufferSkillEnum.UseSkill;
            }
            else
            {
                //冲锋类
                int roleKey = Owner.NetObject.GetProperty<int>("RoleKey");
                // Rush distance is read per RoleKey from the SkillRush config, e.g. RoleKey 2
                // reads RushDistance_2.
                float rushDis = GameConvert.FloatConvert(ConfigManager.Get<GlobalCfgLoader>().GetValue("SkillRush", string.Format("RushDistance_{0}", roleKey)));
                float dist = RuleUtils.GetEntityDistance(Owner, targetEntity);
                // With CheckDistance 0, only a player with HasSmart walks to the target; any other
                // owner casts from where it stands.
                if (skillConfig.CheckDistance == 0)
                {
                    if (Owner is PlayerEntity)
                    {
                        PlayerEntity pe = Owner as PlayerEntity;
                        if (pe.HasSmart())
                        {
                            //自动移动
                            Owner.MoveTo(targetEntity.Position, true);
                            skillProgType = BehaviorBufferSkillEnum.Moving;
                        }
                        else
                        {
                            skillProgType = BehaviorBufferSkillEnum.UseSkill;
                        }
                    }
                    else
                    {
                        skillProgType = BehaviorBufferSkillEnum.UseSkill;
                    }
                }
                else
                {
                    if (Owner is PlayerEntity)
                    {
                        PlayerEntity pe = Owner as PlayerEntity;
                        // A player without HasSmart within rushDis dismounts if mounted and
                        // rushes; every other case walks. Both set Moving, so SkillMoving handles
                        // the approach.
                        if ((!pe.HasSmart()) && dist <= rushDis)
                        {
                            SetMountState();

                            (Owner as PlayerEntity).RushTo(targetEntity.Position);
                            skillProgType = BehaviorBufferSkillEnum.Moving;
                        }
                        else
                        {
                            //自动移动
                            Owner.MoveTo(targetEntity.Position, true);
                            skillProgType = BehaviorBufferSkillEnum.Moving;
                        }
                    }
                    else
                    {
                        //自动移动
                        Owner.MoveTo(targetEntity.Position, true);
                        skillProgType = BehaviorBufferSkillEnum.Moving;
                    }
                }
            }
        }
        //检测是否需要名称
        else if (loader.NeedTarget(skillConfigID))
        {
            // No target for a skill that requires one shows a localized error and ends the action.
            PanelManager.OpenPanel("ErrorMessagePanel", UILAYER.HIGH, new object[] { ErrorMessagePanelEnum.ErrorMessagePanelEnumMessage, GameItemUtil.GetLanguage("system_91000012") });
            skillProgType = BehaviorBufferSkillEnum.None;
        }
        else
        {
            skillProgType = BehaviorBufferSkillEnum.UseSkill;
        }
        // Reached on every path except a blocked CanUse and the helpful non-friend return; from
        // here the preparation timeout no longer applies.
        isStart = true;
    }

    //移动
    protected virtual void SkillMoving(params object[] args)
    {

        // Ends the cast if the target disappeared or lost its network object.
        if (targetEntity == null || (targetEntity.NetObject == null))
        {
            skillProgType = BehaviorBufferSkillEnum.None;
            return;
        }

        // Once within skill range, auto-movement stops and the cast goes out next frame; while
        // still moving it waits; if movement stopped short, MoveTo is issued again.
        if (loader.CheckSkillSphere(Owner, targetEntity, skillConfigID))
        {
            Owner.StopAutoMove();
            skillProgType = BehaviorBufferSkillEnum.UseSkill;
            return;
        }
        if (Owner.IsMoving())
        {
            return;
        }
        //尝试再次移动
        (Owner as PlayerEntity).MoveTo(targetEntity.Position, true);
    }

    //冲锋
    protected virtual void SkillRush(params object[] args)
    {
        //目标不存在
        if (targetEntity == null)
        {
            skillProgType = BehaviorBufferSkillEnum.None;
            return;
        }
        //满足攻击条件 直接使用技能
        if (loader.CheckSkillSphere(Owner, targetEntity, skillConfigID))
        {
            Owner.StopMove();
            skillProgType = BehaviorBufferSkillEnum.UseSkill;
            return;
        }
        if (Owner.IsMoving())
        {
            return;
        }
        //尝试再次冲锋
        (Owner as PlayerEntity).RushTo(targetEntity.Position);

    }

    //使用技能
    protected virtual void SkillUse(params object[] args)
    {
    }

    //技能使用结束
    protected virtual void SkillEnd(params object[] args)
    {
    }

    protected virtual bool CanUse(params object[] args)
    {
        // A cast needs a positive skill id, an owner and CanBreakSkill's approval.
        if (skillConfigID <= 0)
        {
            return false;
        }
        if (Owner == null)
        {
            return false;
        }
        //不满足技能使用条件
        if (!CanBreakSkill(skillConfigID, Owner))
        {
            return false;
        }
        return true;
    }

    bool CanBreakSkill(int skillConfig, BaseEntity entity)
    {
        if (entity == null)
        {
            return false;
        }
        // A skill on cooldown never passes; otherwise it passes if the current skill is already
        // breakable, or if the new skill's BreakLevel is strictly higher. Example: level 3 over
        // current level 2 passes, equal levels fail, and a missing config for either fails.
        if (entity.SkillIsCoolDown(skillConfig))
        {
            //处于冷却中
            return false;
        }
        if (entity.CanBreakCurrentSkill())
        {
            //已经到了可打断时间
            return true;
        }
        if (loader == null)
        {
            return false;
        }

        SkillMainCfg nowSkillMainCfg = loader.GetValue(skillConfig);
        SkillMainCfg existSkillMainCfg = loader.GetValue(entity.CurrentSkillID);
        if (nowSkillMainCfg == null || existSkillMainCfg == null)
        {
            return false;
        }
        return nowSkillMainCfg.BreakLevel > existSkillMainCfg.BreakLevel;
    }

    void SetMountState()
    {
        // The ride-mount message goes out only when MountFacadeState is positive, so an unmounted
        // owner sends nothing before rushing.
        int facadeState = Owner.NetObject.GetProperty<int>("MountFacadeState", 0);
        if (facadeState > 0)
        {
            //下坐骑
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_RIDE_MOUNT, 1);
        }
    }

}
