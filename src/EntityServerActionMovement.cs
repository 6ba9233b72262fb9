/*
 * Plays server-ordered forced movements: knockback, pull, hit-out, rush, trajectory and fly.
 * OnDeserialize reads the action type and destination, snaps the destination to the navmesh,
 * records the start point and starts the needed animation or trajectory object. Update then
 * advances the action from elapsed time and returns to the default mode through the controller
 * when it ends. Trajectory-based actions offset the avatar so the model follows the trajectory, a
 * 10-second timeout snaps to the destination, and OnExit stops actions and restores shadow mode
 * and avatar transform.
 */
using UnityEngine;
using UnityEngine.AI;

public class EntityServerActionMovement : EntityMovementBase
{
    /// <summary>
    /// Position when the action arrived; knockback, pull and rush interpolate from here.
    /// </summary>
    private Vector3 source;
    private Vector3 destination;
    private ServerActionType serverActionType;
    private float moveSpeed;
    private const float TIMEOUT = 10;
    private const float FLY_FINISH_TIME = 1.0f;
    /// <summary>
    /// Seconds since the action began, or since landing for hit-out, trajectory and fly; reset by
    /// OnDeserialize and on arrival.
    /// </summary>
    private float elapsed;

    /// <summary>
    /// True while a trajectory object drives the motion; the hit-out, trajectory and fly updates
    /// track it only while set.
    /// </summary>
    private bool trajectoryFlying;
    private TrajectoryObject trajectoryObj;
    /// <summary>
    /// Records that a skill animation is playing, so OnExit and the update paths stop it only once.
    /// </summary>
    private bool playSkillAction;
    /// <summary>
    /// Shadow mode to restore; Fly turns shadows off and saves the previous value here.
    /// </summary>
    private EntityShadowMode savedShadowMode;

    #region overrides of EntityMovementBase

    public override void OnEnter()
    {
        // Invalid matches no case in Update, so only the timeout runs until OnDeserialize sets an
        // action.
        serverActionType = ServerActionType.Invalid;
        destination = owner.Position;
        elapsed = 0.0f;
        moveSpeed = owner.MoveSpeed;
        trajectoryFlying = false;
        playSkillAction = false;
        savedShadowMode = owner.ShadowMode;
    }

    public override void OnExit()
    {
        if (playSkillAction)
        {
            owner.StopSkillAction();
            playSkillAction = false;
        }
        if (trajectoryObj != null)
        {
            trajectoryObj.Stop();
            trajectoryObj = null;
        }
        owner.ShadowMode = savedShadowMode;
        owner.ResetAvatarLocalTransform();
    }

    public override void MoveTo(Vector3 dest)
    { }

    public override void StopMove()
    { }

    public override void Update()
    {
        elapsed += Time.deltaTime;
        // After 10 seconds the entity snaps to the destination and leaves this mode whatever the
        // action state.
        if (elapsed > TIMEOUT)
        {
            owner.SetPosition(destination);
            controller.ResetToDefaultMode();
            return;
        }
        switch (serverActionType)
        {
            case ServerActionType.Hitback:
                UpdateHitback();
                break;
            case ServerActionType.HitOut:
                UpdateHitOut();
                break;
            case ServerActionType.Rush:
                UpdateRush();
                break;
            case ServerActionType.Trajecotry:
                UpdateTrajectory();
                break;
            // Pull reuses the knockback motion with its own speed and no animation.
            case ServerActionType.Pull:
                UpdateHitback();
                break;
            case ServerActionType.Fly:
                UpdateFly();
                break;
        }
        return;
    }

    #region UpdateFunctions

    private void UpdateHitback()
    {
        Vector3 delta = destination - source;
        if (delta.Approximately(Vector3.zero))
            return;
        float deltaDistance = delta.magnitude;
        Vector3 deltaDir = delta / deltaDistance;
        // Time is distance over speed, capped at 10 seconds; a speed of 0 gives infinity, which
        // the cap turns into 10.
        float totalTime = deltaDistance / moveSpeed;
        if (totalTime > TIMEOUT)
            totalTime = TIMEOUT;
        // Eases in quadratically: distance 4 at speed 8 gives a total of 0.5 s, and at 0.25 s the
        // entity has covered 4 × 0.0625 / 0.25 = 1 unit; the Min holds it at the destination once
        // time runs over.
        float curDistance = Mathf.Min(deltaDistance, deltaDistance * elapsed * elapsed / (totalTime * totalTime));
        Vector3 pos = source + deltaDir * curDistance;
        NavMeshHit hit;
        // The interpolated point snaps to the navmesh within 2 units when possible, and
        // SetPosition is skipped when nothing changed.
        if (NavMesh.SamplePosition(pos, out hit, 2.0f, NavMesh.AllAreas))
        {
            pos = hit.position;
        }
        if (!pos.Approximately(owner.Position))
        {
            owner.SetPosition(pos);
        }
        // Finishing also stops the hit animation started in OnDeserialize.
        if (elapsed >= totalTime)
        {
            controller.ResetToDefaultMode();
            owner.StopSkillAction();
            playSkillAction = false;
        }
    }

    private void UpdateHitOut()
    {
        Vector3 pos;
        NavMeshHit hit = new NavMeshHit();
        if (trajectoryFlying)
        {
            pos = owner.Position;
            Vector3 movPos = trajectoryObj.Position;
            if (!movPos.Approximately(pos))
            {
                // The root follows the trajectory point projected to the current height and
                // snapped to the mesh, while the avatar is offset by the remaining difference so
                // the model appears airborne.
                Vector3 groundPos = movPos;
                groundPos.y = pos.y;
                if (NavMesh.SamplePosition(groundPos, out hit, 2.0f, NavMesh.AllAreas))
                    groundPos = hit.position;
                Vector3 deltaPos = movPos - groundPos;
                owner.SetPosition(groundPos);
                owner.SetAvatarLocalTransform(deltaPos, Quaternion.identity);
            }
            // Landing within 0.01 units plays the finish animation and restarts elapsed, so the
            // mode ends 1 second after landing.
            if ((movPos - destination).sqrMagnitude < 0.0001f)
            {
                trajectoryFlying = false;
                owner.ResetAvatarLocalTransform();
                owner.PlaySkillActionHitOutFinish();
                elapsed = 0.0f;
            }
        }
        else if (elapsed > FLY_FINISH_TIME)
        {
            controller.ResetToDefaultMode();
            owner.StopSkillAction();
            playSkillAction = false;
        }
    }

    private void UpdateRush()
    {
        Vector3 delta = destination - source;
        if (delta.Approximately(Vector3.zero))
            return;
        float deltaDistance = delta.magnitude;
        Vector3 deltaDir = delta / deltaDistance;
        float totalTime = deltaDistance / moveSpeed;
        if (totalTime > TIMEOUT)
            totalTime = TIMEOUT;
        // Linear rather than eased: with distance 4 over 0.5 s the entity is 2 units along at 0.25
        // s.
        float curDistance = Mathf.Min(deltaDistance, deltaDistance * elapsed / totalTime);
        Vector3 pos = source + deltaDir * curDistance;
        NavMeshHit hit;
        if (NavMesh.SamplePosition(pos, out hit, 2.0f, NavMesh.AllAreas))
        {
            pos = hit.position;
        }
        if (!pos.Approximately(owner.Position))
        {
            owner.SetPosition(pos);
        }
        if(elapsed >= totalTime)
        {
            controller.ResetToDefaultMode();
        }
    }

    private void UpdateTrajectory()
    {
        Vector3 pos;
        NavMeshHit hit = new NavMeshHit();
        if (trajectoryFlying)
        {
            pos = owner.Position;
            Vector3 movPos = trajectoryObj.Position;
            if (!movPos.Approximately(pos))
            {
                Vector3 groundPos = movPos;
                groundPos.y = pos.y;
                if (NavMesh.SamplePosition(groundPos, out hit, 2.0f, NavMesh.AllAreas))
                    groundPos = hit.position;
                owner.SetPosition(groundPos);
                // Unlike hit-out, the avatar offset is the trajectory point converted into the
                // root's local space.
                owner.SetAvatarLocalTransform(owner.transform.InverseTransformPoint(movPos), Quaternion.identity);
            }
            // Arrival ends the mode at once, with no landing delay.
            if ((movPos - destination).sqrMagnitude < 0.0001f)
            {
                trajectoryFlying = false;
                if (playSkillAction)
                {
                    owner.StopSkillAction();
                    playSkillAction = false;
                }
                elapsed = 0.0f;
                controller.ResetToDefaultMode();
            }
        }
    }

    private void UpdateFly()
    {
        if (trajectoryFlying)
        {
            // The root was moved to the destination in OnDeserialize, so only the avatar offset
            // follows the trajectory here.
            Vector3 pos = owner.Position;
            Vector3 movPos = trajectoryObj.Position;
            if (!movPos.Approximately(pos))
            {
                owner.SetAvatarLocalTransform(owner.transform.InverseTransformPoint(movPos), Quaternion.identity);
            }
            // With under 1 second left the fly-end animation plays once; the arrival check is an
            // else branch, so it only runs on frames where that animation does not start, and it
            // uses a looser 0.1-unit tolerance.
            if ((trajectoryObj.TimeRemain < FLY_FINISH_TIME) && playSkillAction)
            {
                owner.PlaySkillActionFlyEnd();
                playSkillAction = false;
            }
            else if ((movPos - destination).sqrMagnitude < 0.01f)
            {
                owner.ResetAvatarLocalTransform();
                owner.StopSkillAction();
                playSkillAction = false;

                trajectoryFlying = false;
                elapsed = 0.0f;
                controller.ResetToDefaultMode();

                // Shadows turned off at take-off come back on landing.
                owner.ShadowMode = savedShadowMode;
            }
        }
    }

    #endregion

    public override void OnCharacterControllerHit(ControllerColliderHit hitInfo)
    { }

    /// <summary>
    /// 服务器主动请求客户端状态
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public override bool OnSerialize(ref QuickVarList data)
    {
        // Returns false without writing anything, so this mode reports no state of its own.
        return false;
    }

    /// <summary>
    /// 服务器主动设置客户端状态
    /// </summary>
    /// <param name="data"></param>
    public override void OnDeserialize(ref QuickVarList data)
    {
        elapsed = 0;

        serverActionType = (ServerActionType)data.ReadNextUInt8();
        DranenorPoint destPoint = (DranenorPoint)data.ReadNextObject();
        destination.x = destPoint.x.GetValueOrDefault();
        destination.z = destPoint.z.GetValueOrDefault();
        // A missing y is filled from terrain height; missing x or z become 0.
        destination.y = destPoint.y == null ? GetTerrainHeight(destination.x, destination.z) : destPoint.y.Value;
        source = owner.Position;

        // 有可能超出导航格子范围
        NavMeshHit hit;
        // If no mesh point lies within 2 units, the destination is kept as sent.
        if (NavMesh.SamplePosition(destination, out hit, 2.0f, NavMesh.AllAreas))
        {
            destination = hit.position;
        }
        // Clears any avatar offset left by a previous action before starting the new one.
        owner.ResetAvatarLocalTransform();

        switch (serverActionType)
        {
            case ServerActionType.Hitback:
                this.moveSpeed = GetMoveSpeed(ref data);
                owner.PlaySkillActionHit();
                playSkillAction = true;
                break;
            case ServerActionType.HitOut:
                // Hit-out reads a trajectory id and launches from the current position, stopping
                // any earlier trajectory first.
                int hitOutTrajectoryId = data.ReadNextInt32();
                owner.PlaySkillActionHitOutLoop();
                playSkillAction = true;

                trajectoryFlying = true;
                if (trajectoryObj != null)
                {
                    trajectoryObj.Stop();
                }
                trajectoryObj = TrajectoryManager.Play(hitOutTrajectoryId, owner.Position, destination);
                break;
            case ServerActionType.Rush:
                // Rush reads speed, orientation, then two signed bytes for action type and id; -1
                // in either means no skill action plays.
                this.moveSpeed = GetMoveSpeed(ref data);
                float dir = data.ReadNextFloat();
                int rushFuncType = data.ReadNextInt8();
                int rushActionID = data.ReadNextInt8();
                owner.SetOrient(dir);
                if (rushFuncType != -1 && rushActionID != -1)
                {
                    owner.StopSkillAction();
                    owner.PlaySkillAction(rushFuncType, rushActionID);
                    playSkillAction = true;
                }
                break;
            case ServerActionType.Trajecotry:
                // Field order: orientation, trajectory id, action type, action id.
                float trajectoryOrient = data.ReadNextFloat();
                int trajectoryId = data.ReadNextInt32();
                int actionFuncType = data.ReadNextInt8();
                int actionID = data.ReadNextInt8();
                owner.SetOrient(trajectoryOrient);
                if (actionFuncType != -1 && actionID != -1)
                {
                    owner.StopSkillAction();
                    owner.PlaySkillAction(actionFuncType, actionID);
                    playSkillAction = true;
                }
                trajectoryFlying = true;
                if (trajectoryObj != null)
                {
                    trajectoryObj.Stop();
                }
                Vector3 newSource = owner.Position;
                trajectoryObj = TrajectoryManager.Play(trajectoryId, newSource, destination);
                // The root jumps to the destination at once and the avatar is offset back to the
                // start, so the model stays in place visually until UpdateTrajectory moves it.
                owner.SetPosition(destination);
                owner.SetAvatarLocalTransform(newSource - destination, Quaternion.identity);
                break;
            case ServerActionType.Pull:
                this.moveSpeed = GetMoveSpeed(ref data);
                break;
            case ServerActionType.Fly:
                // Fly reads only a trajectory id; it faces the destination, moves the root there
                // and offsets the avatar back to the start like the trajectory case.
                int flyTrajectoryId = data.ReadNextInt32();
                Vector3 orient = destination - owner.Position;
                owner.SetOrient(orient);
                Vector3 flyStart = owner.Position;
                owner.SetPosition(destination);
                owner.SetAvatarLocalTransform(flyStart - destination, Quaternion.identity);
                owner.PlaySkillActionFlyBegin();
                // Saves the current shadow mode before turning shadows off, so landing or OnExit
                // can restore it.
                savedShadowMode = owner.ShadowMode;
                owner.ShadowMode = EntityShadowMode.None;
                playSkillAction = true;

                trajectoryFlying = true;
                if (trajectoryObj != null)
                {
                    trajectoryObj.Stop();
                }
                trajectoryObj = TrajectoryManager.Play(flyTrajectoryId, flyStart, destination);
                break;
        }
    }

    public override void OnnDeserializeRelocate(ref QuickVarList data)
    { }

    public override void OnDeserializeRotate(ref QuickVarList data)
    { }

    #endregion
}
