/*
 * Builds a 360-degree FieldOfView on a player's avatar, with radius and offsets from the robot
 * config row keyed by the player's BodyID. It reuses a "LineOfSight" mesh child under the avatar
 * root's parent, or creates one on the "FowMask" layer using a material loaded from Resources.
 * Scene entry turns on CanLimitFieldOfView once a main player exists.
 */
using UnityEngine;

public class FogManager : ManagerTemplate<FogManager>
{
    public bool CanLimitFieldOfView = false;
    private Material FieldOfViewMat;
    public FieldOfView FogFieldOfView;
    #region 协议
    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitScene);
    }

    private void OnEnterScene(GameEventTypes eventType, object[] args)
    {
        if (EntityManager.MainPlayer == null)
        {
            return;
        }
        // Nothing resets this flag; OnExitScene is empty.
        CanLimitFieldOfView = true;
    }

    private void OnExitScene(GameEventTypes eventType, object[] args)
    {

    }

    /// <summary>
    /// 根据玩家BodyID 取机器人配置表中视野模型参数
    /// LOS_R 半径 LOS_L 角度偏移 LOS_D 高度偏移
    /// </summary>
    public FieldOfView CreateFieldOfView(PlayerEntity player)
    {
        // Returns null when the BodyID has no robot config, before any object is created.
        int robotID = player.NetObject.GetProperty<int>("BodyID");
        RobotCfg robotCfg = ConfigManager.Get<RobotCfgLoader>().GetValue(robotID);
        if (robotCfg == null)
        {
            return null;
        }

        MeshFilter viewMesh = null;
        // The mesh is looked up under the avatar root's parent. A newly created mesh is parented
        // there and reset so it sits at that parent's origin.
        Transform lineOfSight = player.AvatarRoot.parent.FindChild("LineOfSight");
        if (lineOfSight == null)
        {
            viewMesh = GameItemUtil.CreatelineOfSightMeshFilter();
            viewMesh.gameObject.layer = LayerMask.NameToLayer("FowMask");
            FieldOfViewMat = Resources.Load("FieldOfViewMat") as Material;
            viewMesh.GetComponent<MeshRenderer>().sharedMaterial = FieldOfViewMat;
            viewMesh.transform.parent = player.AvatarRoot.parent;
            TransformUtil.ResetPRS(viewMesh.transform);
        }
        else
        {
            viewMesh = lineOfSight.GetComponent<MeshFilter>();
        }

        // Mesh, resolution, angle, radius and offsets are written on every call, so calling it
        // again refreshes the settings from the config.
        FieldOfView fieldOfView = player.AvatarRoot.gameObject.SafeAddComponent<FieldOfView>();
        fieldOfView.viewMeshFilter = viewMesh;
        fieldOfView.meshResolution = 1;
        fieldOfView.viewAngle = 360;
        fieldOfView.viewRadius = robotCfg.LOS_R;
        fieldOfView.l = robotCfg.LOS_L;
        fieldOfView.d = robotCfg.LOS_D;
        fieldOfView.StartFieldOfView(false);
        return fieldOfView;
    }

    public static int PointNum = 200;
    #endregion
}
