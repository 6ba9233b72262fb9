/*
 * Rush variant of run movement: it accepts one destination per entry into the mode, shows a
 * profession-configured effect and the "rush" animation flag while moving, and takes its speed
 * from the RushSpeed property.
 */
using UnityEngine;

public class EntityRushMovement : EntityRunMovement
{
    int RushEffect;
    EffectObject rushEffectObject = null;
    private bool canSetMoveDest = true;
    public override void Init(EntityMovementController controller)
    {
        base.Init(controller);
        int prof = owner.NetObject.GetProperty("Prof", 0);
        RoleKeyCfg roleKeyCfg = ConfigManager.Get<RoleKeyCfgLoader>().GetConfigByProf(prof);
        if (roleKeyCfg != null)
        {
            // Stays 0 when the profession has no config entry.
            RushEffect = roleKeyCfg.RushEffect;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        canSetMoveDest = true;
    }

    public override void MoveTo(Vector3 dest)
    {
        //冲撞过程中再次点击地面，不再移动
        if (!canSetMoveDest) return;
        // Closes the gate until OnEnter reopens it, so further destinations during the rush are
        // ignored.
        canSetMoveDest = false;
        base.MoveTo(dest);
        owner.SetAnimationBool("rush", true);
        rushEffectObject = EffectManager.Play(RushEffect, owner.transform, EffectRuntimeQuality.High);
    }

    public override void StopMove()
    {
        // The base returns early when already stopped, but the rush cleanup below runs on every
        // call.
        base.StopMove();
        owner.SetAnimationBool("rush", false);
        //归零速度 防止漂移
        controller.ResetToDefaultMode();
        if (rushEffectObject != null)
        {
            rushEffectObject.Stop();
        }
        rushEffectObject = null;
    }

    protected override float GetMoveSpeed()
    {
        // Falls back to 10 when RushSpeed is unset; base stepping reads it through GetMoveSpeed.
        return owner.NetObject.GetProperty("RushSpeed", 10f);
    }
}
