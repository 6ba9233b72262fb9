/*
 * Runs a close-up camera on one NPC. InitManager builds a hidden camera once, leaving out the
 * player, weapon, NPC, mount, pet, effect and air wall layers. StartPlay moves the NPC found by
 * config ID onto the TaskNPC layer so the camera still sees it, places the camera in front of it
 * and hides all panels, and StopPlay undoes each step. m_isPlaying keeps repeated starts and stops
 * from running twice.
 */
using UnityEngine;

[XLua.Hotfix]
public class TaskCameraManager : ManagerTemplate<TaskCameraManager>
{
    static GameObject taskCameraObj = null;

    const float lookAtHeight = 1f; //高度 

    const float yRotation = -25f; //绕y轴旋转的... 

    const float distance = 8f; //跟随距离
    static NpcEntity taskNpcObj;

    static bool m_isPlaying;

    protected override void InitManager()
    {
        if (taskCameraObj != null)
        {
            return;
        }
        taskCameraObj = new GameObject("TaskCamera");
        taskCameraObj.transform.SetParent(transform);
        taskCameraObj.AddComponent<Camera>();
        Camera camera = taskCameraObj.GetComponent<Camera>();
        camera.depth = 0;
        int cullMask = camera.cullingMask;
        int cullPlayer = 1 << LayerMask.NameToLayer("Player");
        int cullWeapon = 1 << LayerMask.NameToLayer("Weapon");
        int cullNPC = 1 << LayerMask.NameToLayer("NPC");
        int cullMount = 1 << LayerMask.NameToLayer("Mount");
        int cullPet = 1 << LayerMask.NameToLayer("Pet");
        int cullEffect = 1 << LayerMask.NameToLayer("Effect");
        int cullAirWall = 1 << LayerMask.NameToLayer("AirWall");
        // Clearing these bits from the default mask leaves every other layer, TaskNPC included,
        // drawn by this camera.
        camera.cullingMask = cullMask & ~(cullPlayer | cullWeapon | cullNPC | cullMount | cullPet | cullEffect | cullAirWall);
        taskCameraObj.SetActive(false);
    }

    public static bool IsPlaying
    {
        get { return m_isPlaying; }
    }

    /// <summary>
    /// 开始播放
    /// </summary>
    public static void StartPlay(int npcConfig)
    {
        if (IsPlaying)
            return;
        if (taskCameraObj == null)
        {
            return;
        }
        // IsPlaying turns true before the NPC lookup, so it stays true even when no NPC is found
        // and the camera stays hidden; StopPlay still resets it.
        m_isPlaying = true;

        taskNpcObj = EntityManager.FindEntityByConfigID<NpcEntity>(npcConfig);
        if (taskNpcObj == null)
        {
            return;
        }

        taskNpcObj.SetLayer(LayerMask.NameToLayer("TaskNPC"));
        // The camera faces the NPC from `distance` in front, turned by yRotation, aimed at its head.
        Vector3 aim = taskNpcObj.Position + Vector3.up * lookAtHeight;
        // For an NPC at the origin facing +Z, aim is (0, 1, 0). Forward turned by -25 degrees is
        // about (-0.42, 0, 0.91), and times 8 the camera sits near (-3.38, 1, 7.25).
        Vector3 pos = aim + Quaternion.Euler(0, yRotation, 0) * (taskNpcObj.Rotation * Vector3.forward) * distance;
        taskCameraObj.transform.position = pos;
        taskCameraObj.transform.rotation = Quaternion.LookRotation(aim - pos);
        taskCameraObj.SetActive(true);
        PanelManager.HideAllPanel();
    }

    /// <summary>
    /// 停止播放
    /// </summary>
    public static void StopPlay()
    {
        if (!IsPlaying)
            return;
        m_isPlaying = false;
        if (taskCameraObj != null)
        {
            taskCameraObj.SetActive(false);
        }
        if (taskNpcObj != null)
        {
            taskNpcObj.SetLayer(LayerMask.NameToLayer("NPC"));
        }
        taskNpcObj = null;
        PanelManager.ClosePanel("TaskCameraPanel");
        PanelManager.ShowAllPanel();
    }
}
