/*
 * Moves an entity in a straight line across the xz plane toward a destination, snapping each step
 * to the navigation mesh, and drives a two-axis directional blend ("movetypeX"/"movetypeY") from
 * angles between movement, facing and target. MoveTo, or a network update through OnDeserialize,
 * sets the destination and clears reachDest. Update then advances at most speed times frame time
 * until within Precision, and StopMove resets the blend and footsteps. OnSerialize writes local
 * state, while GetMoveSpeed and OnReachTarget are hooks for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EntityRunMovement : EntityMovementBase
{
    //tips:方向动画字符串
    public const string MOVE_TYPE_X_STRING = "movetypeX";
    public const string MOVE_TYPE_Y_STRING = "movetypeY";
    /// <summary>
    /// Target point set by MoveTo or MoveToPoint; only its x and z take part in the arrival test in
    /// Update.
    /// </summary>
    private Vector3 destination;

    /// <summary>
    /// True when idle; Update skips all motion while it is set, and StopMove uses it to run its
    /// reset only once per move.
    /// </summary>
    private bool reachDest;

    //to xz plane
    private const float REACH_TRHESHOLD = 0.1f;

    private const float FALL_THRESHOLD = 1.1f;

    private const float SMALL_FALL_SPEED = 2f;

    private const float CLIMB_HEIGHT = 0.8f;

    private const float CLIMB_ANGLE = 55f;

    private const float RELOCATE_THRESHOLD = 3f;

    private const float EXPOLATE_TIME = 0.5f;

    /// <summary>
    /// Reused as the xz arrival distance in Update, the navmesh sample radius for a reached
    /// position in OnDeserialize and the tolerance of FloatEquals.
    /// </summary>
    private const float Precision = 0.01f;

    /// <summary>
    /// Footstep latch: 0 means the step sound has not started, 1 means SetFoot was already called
    /// for this move, so AudioPlay starts the sound once rather than every frame.
    /// </summary>
    private int m_moveCount = 0;

    #region 方向动画

    /// <summary>
    /// Blend lookup table: entry i holds about (i/90, 1 - i/90), so the index is a whole degree
    /// within a 90-degree quadrant.
    /// </summary>
    public List<PosInfo> list = new List<PosInfo>(); //保存建立的坐标点

    #endregion

    public override void OnEnter()
    {
        // Starts idle with a neutral blend, so nothing moves until a destination arrives.
        reachDest = true;

        owner.SetAnimationTreeFloat(MOVE_TYPE_X_STRING, 0, MOVE_TYPE_Y_STRING, 0);

        // Steps of 1/90 accumulate float error, so the loop may stop one entry short; the appended
        // (1, 0) keeps index 90 present, which the 90 - index branches of GetAnimationAngle read
        // when the remainder truncates to 0.
        for (float i = 0; i <= 1; i += 1 / 90f)
        {
            float y = 1 - i;
            var posInfo = new PosInfo();
            posInfo.posX = i;
            posInfo.posY = y;
            this.list.Add(posInfo);
        }
        this.list.Add(new PosInfo(1f, 0f));
    }

    public override void OnExit()
    {
        StopMove();
    }

    public override void MoveTo(Vector3 dest)
    {
        owner.MoveEffect();
        // With rotation allowed the entity turns to face its path, so the blend is pure forward
        // (0, 1); otherwise it comes from the angle between the two owner angles.
        if (CanRoation)
        {
            owner.SetAnimationTreeFloat(MOVE_TYPE_X_STRING, 0, MOVE_TYPE_Y_STRING, 1);
        }
        else
        {
            float RanglenpcDegree = 0f;
            // Both angles go from radians to degrees, and values at or below 0 get 360 added, so
            // -90 becomes 270 and 0 becomes 360.
            RanglenpcDegree = owner.RangleL * Mathf.Rad2Deg;
            if (RanglenpcDegree <= 0) {
                RanglenpcDegree = 360 + RanglenpcDegree;
            }
            float RanglePlayerDegree = owner.Rangle * Mathf.Rad2Deg;
            if (RanglePlayerDegree <= 0) {
                RanglePlayerDegree = 360 + RanglePlayerDegree;
            }
            // Worked example: 270 minus 360 gives -90, wrapped to 270, which GetAnimationAngle
            // maps to list[90], giving ax = 1 and az = 0.
            float relativeAngle = RanglenpcDegree - RanglePlayerDegree;
            if (relativeAngle < 0) {
                relativeAngle = 360 + relativeAngle;
            }
            float ax = 0f;
            float az = 0f;
            GetAnimationAngle(relativeAngle, out ax, out az);
            owner.SetAnimationTreeFloat(MOVE_TYPE_X_STRING, ax, MOVE_TYPE_Y_STRING, az);
        }

        // Clearing reachDest after the blend is set lets the next Update start stepping toward
        // dest.
        reachDest = false;
        destination = dest;
    }

    /// <summary>
    /// Maps a relative angle to a blend point, one table walk per 90-degree quadrant, with the
    /// index truncated to whole degrees. Example: relativeAngle = 30 gives list[30] ≈ (0.333, 0.667), so ax ≈
    /// -0.333 and az ≈ 0.667. relativeAngle = 135 gives list[45], so ax = -0.5 and az = -0.5.
    /// </summary>
    void GetAnimationAngle(float relativeAngle, out float ax, out float az)
    {
        // An angle outside 0 to 360 matches no branch and leaves a neutral (0, 0) blend.
        ax = 0;
        az = 0;
        if (relativeAngle >= 0 && relativeAngle < 90) {
            ax = -list[(int)relativeAngle].posX;
            az = list[(int)relativeAngle].posY;
        } else if (relativeAngle >= 90 && relativeAngle < 180) {
            relativeAngle -= 90;
            ax = -list[90 - (int)relativeAngle].posX;
            az = -list[90 - (int)relativeAngle].posY;
        } else if (relativeAngle >= 180 && relativeAngle < 270) {
            relativeAngle -= 180;
            ax = list[(int)relativeAngle].posX;
            az = -list[(int)relativeAngle].posY;
        } else if (relativeAngle >= 270 && relativeAngle < 360) {
            relativeAngle -= 270;
            ax = list[90 - (int)relativeAngle].posX;
            az = list[90 - (int)relativeAngle].posY;
        }
    }

    public override void StopMove()
    {
        // The early return makes repeated calls harmless: effect, blend and footstep are reset
        // once per move.
        if (reachDest)
        {
            return;
        }
        reachDest = true;
        owner.StopEffect();
        owner.SetAnimationTreeFloat(MOVE_TYPE_X_STRING, 0, MOVE_TYPE_Y_STRING, 0);
        // Re-arms the footstep latch so the next move starts its sound again.
        m_moveCount = 0;
        owner.SetFootStop();
    }

    private void AudioPlay()
    {
        // Footstep sounds only play in scenes whose config id is above 1.
        int sceneId = NetObjectManager.Scene.ConfigID;
        if (reachDest && sceneId > 1)
        {
            owner.SetFootStop();
        }
        // A current skill flagged NoFootSound silences steps and resets the latch, so they restart
        // once the skill ends while still moving.
        if (owner.SkillVaild)
        {
            if (owner.CurrentSkill.skillMain.NoFootSound == 1)
            {
                owner.SetFootStop();
                m_moveCount = 0;
                return;
            }
        }
        // Starts the step sound once per move; m_moveCount stays 1 until StopMove or a silencing
        // skill clears it.
        if (sceneId > 1 && m_moveCount == 0 && !reachDest)
        {
            owner.SetFoot();
            m_moveCount = 1;
        }
    }

    public override void Update()
    {
        // AudioPlay runs before the reachDest check, so a stop is applied even on idle frames.
        AudioPlay();
        if (reachDest)
        {
            return;
        }
        // For NPCs, refreshes the directional blend from target and destination before stepping.
        UpdataRotate();
        Vector3 dir = Vector3.zero;
        float heading = 0f;
        float dis;
        // Players face their movement direction; NPCs face the heading from CalcNpcDirectWalk,
        // which points at their target when one exists, in radians from Atan2(dz, dx).
        CalcNpcDirectWalk(out heading);
        CalcDirectWalk(out dir, out dis);
        if (!RuleUtils.IsNpc(owner))
        {
            if (CanRoation)
            {
                owner.SetOrient(dir);
            }
        }
        else
        {
            if (CanRoation)
            {
                owner.SetOrient(heading);
            }
        }
        // A door hit cancels this frame's step but keeps the destination, so stepping resumes on a
        // later frame once the check no longer hits.
        if (EntityManager.CheckDoorHit(this.owner.transform))
        {
            return;
        }

        Vector3 nextPos = owner.Position + (dir * dis) + Vector3.down * FALL_THRESHOLD * Time.deltaTime;
        NavMeshHit hit;
        // Samples the navmesh within 5 units of the step point, then moves dis along the direction
        // to the sampled point, so the step stays near the mesh yet covers at most dis; with no
        // mesh nearby the entity does not move this frame.
        if (NavMesh.SamplePosition(owner.Position + dir * dis, out hit, 5, NavMesh.AllAreas))
        {
            Vector3 v = hit.position - owner.Position;
            v.Normalize();
            nextPos = owner.Position + v * dis;

        }
        else
        {
            return;
        }
        owner.SetPosition(nextPos);
        // The arrival test ignores height: within 0.01 on the xz plane ends the move through
        // OnReachTarget.
        Vector3 delta = destination - owner.Position;
        delta.y = 0;
        if (delta.sqrMagnitude < Precision * Precision)
        {
            OnReachTarget();
        }

    }

    private void CalcDirectWalk(out Vector3 dir, out float distance)
    {
        dir = destination - owner.Position;
        dir.y = 0;
        float remain = dir.magnitude;
        dir.Normalize();
        // Clamping to the remaining distance prevents overshoot: speed 5 and deltaTime 0.02 give
        // 0.1, but with 0.05 left the step is 0.05. When already at the destination, Normalize
        // yields a zero vector.
        distance = Mathf.Min(GetMoveSpeed() * Time.deltaTime, remain);
    }

    private void CalcNpcDirectWalk(out float heading)
    {
        NetObject netObj = this.owner.NetObject;
        // A target id of 0, or an id that no longer resolves to an entity, falls back to the
        // heading toward the destination.
        long u64TargetNetID = netObj.GetProperty("Target", (long)0);
        if (u64TargetNetID == 0)
        {
            heading = Mathf.Atan2((destination.z - owner.Position.z), (destination.x - owner.Position.x));
            return;
        }
        BaseEntity hitTarget = EntityManager.GetEntity(u64TargetNetID);
        if (hitTarget == null)
        {
            heading = Mathf.Atan2((destination.z - owner.Position.z), (destination.x - owner.Position.x));
            return;
        }
        Vector3 targetPosition = hitTarget.Position;
        heading = Mathf.Atan2((targetPosition.z - owner.Position.z), (targetPosition.x - owner.Position.x));
    }

    /// <summary>
    /// Subclasses can override this to add work on arrival; the default just stops.
    /// </summary>
    protected virtual void OnReachTarget()
    {
        StopMove();
    }
  
    /// <summary>
    /// Virtual so a subclass can move at another speed without changing the stepping code.
    /// </summary>
    protected virtual float GetMoveSpeed()
    {
        return owner.MoveSpeed;
    }

    public override void OnCharacterControllerHit(ControllerColliderHit hitInfo)
    {

        
    }

    /// <summary>
    /// True when the two values differ by at most Precision, for example 1.005 and 1.0.
    /// </summary>
    private bool FloatEquals(float f1, float f2)
    {
        float v = f1 - f2;
        if (Mathf.Abs(v) > Precision)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Writes position, orientation, the reachDest flag and CanRoation, then the heading toward the
    /// destination in radians only while moving, so a reader must check the flag before reading a
    /// heading.
    /// </summary>
    public override bool OnSerialize(ref QuickVarList data)
    {
        Vector3 pos = owner.Position;
        Vector3 dir = destination - pos;
        float heading = Mathf.Atan2(dir.z, dir.x);

        data.ReadNextInt32();
        data.WriteFloat(pos.x);
        data.WriteFloat(pos.y);
        data.WriteFloat(pos.z);
        data.WriteFloat(owner.Orient);
        data.WriteBool(reachDest);

        data.WriteBool(CanRoation);
        if (!reachDest)
        {
            data.WriteFloat(heading);
        }

        return true;
    }

    public override void OnDeserialize(ref QuickVarList data)
    {
        Vector3 pos = Vector3.zero;

        // The incoming point may lack y, in which case the terrain height at x, z is used; missing
        // x or z become 0.
        DranenorPoint aimPos = (DranenorPoint)data.ReadNextObject();
        pos.x = aimPos.x.GetValueOrDefault();
        pos.z = aimPos.z.GetValueOrDefault();
        pos.y = aimPos.y == null ? GetTerrainHeight(pos.x, pos.z) : aimPos.y.Value;

        // Positions more than 3 units apart (squared distance 9) snap directly, with debug lines
        // drawn for 10 seconds; smaller gaps are closed by normal stepping toward the new
        // destination.
        if ((owner.Position - pos).sqrMagnitude > RELOCATE_THRESHOLD * RELOCATE_THRESHOLD)
        {
            Debug.DrawLine(pos, pos + Vector3.up, Color.green, 10);
            Debug.DrawLine(owner.Position, owner.Position + Vector3.up, Color.blue, 10);
            Debug.DrawLine(pos, owner.Position, Color.red, 10);
            owner.SetPosition(pos);
        }

        bool reach = data.ReadNextBool();
        // Only player entries carry the CanRoation flag; other entities always rotate, so the read
        // order depends on entity type.
        if (RuleUtils.IsPlayer(owner))
        {
            CanRoation = data.ReadNextBool();
        }
        else
        {
            CanRoation = true;
        }

        NavMeshHit hit;
        if (reach)
        {
            // Reached: move to the sent position if it lies within Precision of the navmesh,
            // otherwise stop in place.
            if (NavMesh.SamplePosition(pos, out hit, Precision, NavMesh.AllAreas))
            {
                MoveToPoint(pos);
            }
            else
            {
                StopMove();
            }
        }
        else
        {
            // Still moving: the heading is in radians as OnSerialize writes it, and the
            // destination is extrapolated half a second ahead, so MoveSpeed 4 gives a point 2
            // units along the heading.
            float angle = data.ReadNextFloat();
            float x = Mathf.Cos(angle);
            float z = Mathf.Sin(angle);
            Vector3 dir = new Vector3(x, 0, z);
            Vector3 movDest = pos + dir * owner.MoveSpeed * EXPOLATE_TIME;
            this.MoveToPoint(movDest);
        }
    }

    /// <summary>
    /// Sets the destination like MoveTo but without touching effects or the blend.
    /// </summary>
    private void MoveToPoint(Vector3 dest)
    {
        reachDest = false;
        destination = dest;
    }

    /// <summary>
    /// 更新怪物的动画
    /// </summary>
    private void UpdataRotate()
    {
        // Only NPCs get a target-relative blend; other entities keep the blend set in MoveTo.
        if (!RuleUtils.IsNpc(this.owner))
        {
            return;
        }
       
        NetObject netObj = this.owner.NetObject;
        long u64TargetNetID = netObj.GetProperty("Target", (long)0);
        // No target means plain forward running; a target id that no longer resolves leaves the
        // last blend unchanged.
        if (u64TargetNetID == 0)
        {
            owner.SetAnimationTreeFloat(MOVE_TYPE_X_STRING, 0, MOVE_TYPE_Y_STRING, 1);
            return;
        }
        BaseEntity hitTarget = EntityManager.GetEntity(u64TargetNetID);
        if (hitTarget == null)
        {
            return;
        }
        Vector3 targetPosition = hitTarget.Position;
        Vector3 srcPosition = this.owner.Position;
        float targetDegree = GetRange(targetPosition, srcPosition);
        float moveDegree = GetRange(this.destination, srcPosition);
        // Angle of the move direction measured from the target direction, wrapped into 0 to 360.
        float relativeAngle = moveDegree - targetDegree;
        if (relativeAngle < 0) { 
            relativeAngle = 360 + relativeAngle;
        }
        float ax = 0f;
        float az = 0f;
        GetAnimationAngle(relativeAngle, out ax, out az);
        owner.SetAnimationTreeFloat(MOVE_TYPE_X_STRING, ax, MOVE_TYPE_Y_STRING, az);
    }

    /// <summary>
    /// Returns the bearing from selfPos to npcPos in degrees, measured from +x toward +z within 0
    /// to 360. Example: dx = -1, dz = -1 gives a base angle of 45 and, in the third quadrant, 225.
    /// With equal x it returns 90 or 270 by the sign of dz, and 0 for equal points.
    /// </summary>
    float GetRange(Vector3 npcPos, Vector3 selfPos)
    {
        float dz = npcPos.z - selfPos.z;
        float dx = npcPos.x - selfPos.x;
        float angle = Mathf.Atan2(Mathf.Abs(dz), Mathf.Abs(dx)) * Mathf.Rad2Deg;
        if (npcPos.x > selfPos.x) { //第一象限 或者第四象限
            if (npcPos.z < selfPos.z) { //第四象限
                angle = 360 - angle;
            }
            return angle;
        }
        if (npcPos.x < selfPos.x) { //第二象限 或者第三象限
            if (npcPos.z < selfPos.z) { //第三象限
                angle = 180 + angle;
            }
            else {
                angle = 180 - angle;
            }
            return angle;
        }
        return npcPos.z < selfPos.z ? 360 - angle : angle;
    }

    public override void OnnDeserializeRelocate(ref QuickVarList data)
    {
        // Any running move is cancelled before the teleport.
        StopMove();
        // The flags are a bitmask; the position floats precede the orientation float, so the reads
        // must keep this order.
        RelocateFlags flags = (RelocateFlags)data.ReadNextUInt8();
        // pos
        if ((flags & RelocateFlags.Pos) > 0)
        {
            float x = data.ReadNextFloat();
            float y = data.ReadNextFloat();
            float z = data.ReadNextFloat();
            Vector3 pos;
            EntityMovementController.SnapTerrain(new Vector3(x, y, z), owner.Radius, out pos);

            // With UseSelectBorn set to 1, the snapped network position is discarded and the
            // entity goes to SelectBornX, SelectBornZ at height 0.
            int useSelectBorn = owner.NetObject.GetProperty("UseSelectBorn",0);
            if (useSelectBorn == 1)
            {
                float bornX = owner.NetObject.GetProperty("SelectBornX", 0.0f);
                float bornZ = owner.NetObject.GetProperty("SelectBornZ", 0.0f);

                owner.SetPosition(new Vector3(bornX, 0, bornZ));
            }
            else
            {
            owner.SetPosition(pos);
        }
        }
        // ori
        if ((flags & RelocateFlags.Ori) > 0)
        {
            float ori = data.ReadNextFloat();
            owner.SetOrient(ori);
        }
    }

    public override void OnDeserializeRotate(ref QuickVarList data)
    {
        // Three floats forwarded to the controller in x, y, z order.
        float x = data.ReadNextFloat();
        float y = data.ReadNextFloat();
        float z = data.ReadNextFloat();
        controller.Rotate(x, y, z);
    }

    /// <summary>
    /// One blend point of the direction table.
    /// </summary>
    public class PosInfo
    {
        public float posX;
        public float posY;

        public PosInfo(float posX, float posY)
        {
            this.posX = posX;
            this.posY = posY;
        }

        public PosInfo()
        {
        }
    }
}
