/*
 * Draws a green outline of the area a skill affects, as a debug view of the main player's skills.
 * The sphere settings come from the skill's rule config, and the area's centre is the caster, its
 * target or a destination saved earlier through SetSkillDesPos. All state is static: one
 * VectorLine that is replaced on each draw and destroyed on scene change, and a cache of
 * destinations keyed by skill config id.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using XLua;


[Hotfix(HotfixFlag.Stateless)]
public class DebugShowSkillSphere : ManagerTemplate<DebugShowSkillSphere>
{
    private static VectorLine vectorLine;
    /// <summary>
    /// Only SetSkillDesPos writes to this cache, and only for the main player; entries are
    /// overwritten in place and never removed.
    /// </summary>
    private static Dictionary<int,DebugSkillDesPos> posList = new Dictionary<int, DebugSkillDesPos>();

    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ChangeScene, OnChangeScene);
    }

    private void OnChangeScene(GameEventTypes eventType, object[] args)
    {
        EndSkillSphere();
    }

    /// <summary>
    /// Calls for any entity other than the main player are ignored. The first call for a configID
    /// creates its entry and later calls overwrite every field.
    /// </summary>
    public static void SetSkillDesPos(BaseEntity entity, int configID, float orient, float x, float y, float z,float dx,float dy,float dz)
    {
        if (!EntityManager.IsMainPlayer(entity))
        {
            return;
        }

        DebugSkillDesPos pos;
        if (posList.ContainsKey(configID))
        {
            pos = posList[configID];
        }
        else
        {
            pos = new DebugSkillDesPos();
            posList.Add(configID,pos);
        }
        pos.orient = orient;
        pos.x = x;
        pos.y = y;
        pos.z = z;
        pos.dx = dx;
        pos.dy = dy;
        pos.dz = dz;
    }

    private static DebugSkillDesPos GetSkillDesPos(int configID)
    {
        return posList.ContainsKey(configID) ? posList[configID] : null;
    }

    public static void EndSkillSphere()
    {
        if (vectorLine != null)
        {
            VectorLine.Destroy(ref vectorLine);
        }
    }

    /// <summary>
    /// Widens a configured size by the main player's CollideRadius, using 0.5 when the property is
    /// zero or negative. For example, 3 becomes 3.5 with the default radius.
    /// </summary>
    private static float AddSelfCollideRadius(float value)
    {
        var collide = GameConvert.FloatConvert(EntityManager.MainPlayer.NetObject.GetPropertyUnsafe("CollideRadius"));
        if (collide <= 0)
        {
            collide = 0.5f;
        }

        return value + collide;
    }
    /// <summary>
    /// Destroys any previous outline first. Nothing is drawn unless the rule config exists and
    /// contains exactly one "object_set_sphere" node. The centre is lifted 0.1 units on the y axis
    /// before the shape is built.
    /// </summary>
    public static void ShowSkillSphere(int skillConfig, BaseEntity entity)
    {
        EndSkillSphere();
        var skillCfg = ConfigManager.Get<RuleConfigCfgLoader>().GetRuleCfgByID(skillConfig);
        if (skillCfg == null)
        {
            return;
        }
        var list = skillCfg.RecursiveFindChildByExecute("object_set_sphere");
        if (list == null || list.Count != 1)
        {
            return;
        }

        var spherecfg = list[0];
        var center = (SPHERE_CENTER) GameConvert.IntConvert(spherecfg.GetProp("center"));
        var srcPoint = GetSrcPoint(entity, skillConfig, center); 
        srcPoint = new Vector3(srcPoint.x, srcPoint.y + 0.1f, srcPoint.z);
        var shape = (SPHERE_SHAPE) GameConvert.IntConvert(spherecfg.GetProp("shape"));

        switch (shape)
        {
            case SPHERE_SHAPE.SPHERE_SHAPE_NONE:
            case SPHERE_SHAPE.SPHERE_SHAPE_SINGLE:
                GameLogManager.Log("no shpere");
                return;

            case SPHERE_SHAPE.SPHERE_SHAPE_BALL:
            case SPHERE_SHAPE.SPHERE_SHAPE_CYLINDER:
                // Ball and cylinder both draw as a flat 100-point circle around the centre, with
                // radius shape_x plus the collide radius.
                vectorLine = new VectorLine("skill", new Vector3[100], null, 2.0f);
                vectorLine.MakeCircle(srcPoint, Vector3.up,
                    AddSelfCollideRadius(GameConvert.FloatConvert(spherecfg.GetProp("shape_x"))));
                vectorLine.SetColor(Color.green);
                vectorLine.Draw3D();
                return;

            case SPHERE_SHAPE.SPHERE_SHAPE_BOX:
                // The box is shape_x wide, centred on the source point, and runs shape_z forward
                // along the entity's horizontal facing. For example, shape_x 2 with collide 0.5
                // gives a half-width of 1.25; the fifth point closes the rectangle.
                float shape_x = AddSelfCollideRadius(GameConvert.FloatConvert(spherecfg.GetProp("shape_x")));
                float shape_z = AddSelfCollideRadius(GameConvert.FloatConvert(spherecfg.GetProp("shape_z")));

                Vector3 forward = entity.transform.forward;
                forward.y = 0.0f;
                forward.Normalize();
                Vector3 right = entity.transform.right;
                right.y = 0.0f;
                right.Normalize();

                Vector3[] points = new Vector3[5];
                points[0] = srcPoint + right * (shape_x / 2) * -1;
                points[1] = srcPoint + right * (shape_x / 2);
                points[2] = srcPoint + right * (shape_x / 2) + forward * shape_z;
                points[3] = srcPoint + right * (shape_x / 2) * -1 + forward * shape_z;
                points[4] = points[0];
                vectorLine = VectorLine.SetLine3D(Color.green, points);
                return;

            case SPHERE_SHAPE.SPHERE_SHAPE_FAN:
                var orient = entity.Orient;
                float fan_shape_x = AddSelfCollideRadius(GameConvert.FloatConvert(spherecfg.GetProp("shape_x")));
                float fan_shape_z = AddSelfCollideRadius(GameConvert.FloatConvert(spherecfg.GetProp("shape_z")));

                var quat = entity.Rotation;

                // Here shape_z is read as a spread in degrees and shape_x as the radius, with one
                // rim point per whole degree. For example, a widened shape_z of 90.5 gives count
                // 92 and yaw offsets -45.25 up to 43.75. The first and last points return to the
                // centre to close the fan.
                int count = (int)(fan_shape_z) + 2;
                float orgOrient = (fan_shape_z / 2) * -1;
                Vector3[] fans = new Vector3[count];
                fans[0] = srcPoint;
                for (int i = 0; i < (int) fan_shape_z; i++)
                {
                    var rotate = Quaternion.Euler(quat.eulerAngles.x, quat.eulerAngles.y + (orgOrient + i), quat.eulerAngles.z);
                    fans[i + 1] = srcPoint + rotate * Vector3.forward * fan_shape_x;
                }
                fans[count - 1] = srcPoint;
                vectorLine = VectorLine.SetLine3D(Color.green, fans);
                break;
        }
    }

    /// <summary>
    /// Returns Vector3.zero when the target is missing, when no destination was cached for the
    /// skill, or when the centre type is none of the three handled. The area case uses only the
    /// cached dx, dy and dz.
    /// </summary>
    static private Vector3 GetSrcPoint(BaseEntity entity, int configID, SPHERE_CENTER center)
    {
        switch (center)
        {
            case SPHERE_CENTER.SPHERE_CENTER_TARGET:
                var target = entity.Target;
                if (target == null)
                {
                    return Vector3.zero;
                }

                return target.Position;
            case SPHERE_CENTER.SPHERE_CENTER_AREA:
                var result = GetSkillDesPos(configID);
                if (result == null)
                {
                    return Vector3.zero;
                }

                return new Vector3(result.dx, result.dy, result.dz);
            case SPHERE_CENTER.SPHERE_CENTER_SELF:
                return entity.Position;
        }

        return Vector3.zero;
    }
}

class DebugSkillDesPos
{
    public float orient;
    public float x;
    public float y;
    public float z;
    public float dx;
    public float dy;
    public float dz;
}
