/*
 * Shows a shrinking safe zone and a pointer toward the next one. InitManager creates a
 * "ToxinCircle" object and an instantiated line prefab, both kept across loads. On scene entry the
 * circle is reset and scene property changes are watched, and a scene configured as a circle scene
 * plays an effect parented to the circle, which the CircleX, CircleZ and CircleRadius properties
 * move and scale. Each frame, while that effect exists and the map navigation panel has started,
 * the line points from the player toward the destination circle. Exit stops the effect, zeroes the
 * line and unsubscribes.
 */
using UnityEngine;

[XLua.Hotfix]
public class ToxinCircleManager : ManagerTemplate<ToxinCircleManager>
{
    static GameObject toxinCircleGameObject;
    static LineRenderer lineRenderer;
    static EffectObject toxinCircleEffect = null;

    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitScene);

        toxinCircleGameObject = new GameObject("ToxinCircle");

        GameObject cylinderObj = Resources.Load<GameObject>("ZX/Xian");
        GameObject cylinder = GameObject.Instantiate(cylinderObj);
        cylinder.transform.localScale = new Vector3(3f, 3f, 3f);
        cylinder.transform.SetParent(transform);

        lineRenderer = cylinder.GetComponent<LineRenderer>();
        lineRenderer.positionCount = 2;
        lineRenderer.startWidth = 0.2f;

        DontDestroyOnLoad(toxinCircleGameObject);
        DontDestroyOnLoad(cylinder);
    }

    private static void OnEnterScene(GameEventTypes eventType, object[] args)
    {
        TransformUtil.ResetPRS(toxinCircleGameObject.transform);
        NetObjectManager.Scene.RegisterPropertyChange(NetObjectPropChangeCallback);

        var config = ConfigManager.Get<SceneListCfgLoader>();
        // The config key is built from the scene's ConfigID, so 1001 gives "scene_1001". With no
        // config, the property callback stays registered but no effect plays.
        var sceneCfg = config.GetConfig(string.Format("scene_{0}", NetObjectManager.Scene.ConfigID));
        if (sceneCfg == null)
        {
            return;
        }
        if (sceneCfg.IsCircle == 1) //1位安全区毒圈场景
        {
            // The effect is a child of toxinCircleGameObject, so the position and scale set by
            // RefreshToxinCircle carry it.
            toxinCircleEffect = EffectManager.Play(5199001, toxinCircleGameObject.transform, EffectRuntimeQuality.High);
        }
        else
        {
            // Outside circle scenes both line points are set to zero.
            lineRenderer.SetPosition(0, Vector3.zero);
            lineRenderer.SetPosition(1, Vector3.zero);
        }
    }

    private static void OnExitScene(GameEventTypes eventType, object[] args)
    {
        if (toxinCircleEffect != null)
        {
            toxinCircleEffect.Stop();
            toxinCircleEffect = null;
        }
        lineRenderer.SetPosition(0, Vector3.zero);
        lineRenderer.SetPosition(1, Vector3.zero);
        NetObjectManager.Scene.UnregisterPropertyChange(NetObjectPropChangeCallback);
    }

    private static void NetObjectPropChangeCallback(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            // Each change re-reads all three properties, so a move that changes X and Z refreshes
            // twice.
            case "CircleX":
            case "CircleZ":
            case "CircleRadius":
                RefreshToxinCircle();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 物体复位
    /// </summary>
    static void RefreshToxinCircle()
    {
        if (toxinCircleGameObject == null)
        {
            return;
        }
        float commomCircleX = NetObjectManager.Scene.GetProperty<float>("CircleX", 0);
        float commomCircleZ = NetObjectManager.Scene.GetProperty<float>("CircleZ", 0);
        float commomCircleRadius = NetObjectManager.Scene.GetProperty<float>("CircleRadius", 0);
        toxinCircleGameObject.transform.position = new Vector3(commomCircleX, 0, commomCircleZ);
        // The radius is doubled into a diameter: radius 50 gives a scale of (100, 40, 100) at
        // ground height.
        toxinCircleGameObject.transform.localScale = new Vector3(commomCircleRadius * 2f, 40, commomCircleRadius * 2f);
    }

    private void Update()
    {
        if (toxinCircleGameObject == null || toxinCircleEffect == null)
        {
            return;
        }
        var mapPanel = PanelManager.GetPanel<MapNavigationUIPanel>("MapNavigationUIPanel");
        if (null == mapPanel)
        {
            return;
        }
        if (!mapPanel.isStart)
        {
            return;
        }
        float desCircleX = NetObjectManager.Scene.GetProperty<float>("DesCircleX", 0);
        float desCircleZ = NetObjectManager.Scene.GetProperty<float>("DesCircleZ", 0);
        float desCircleRadius = NetObjectManager.Scene.GetProperty<float>("DesCircleRadius", 0);
        // Both points sit at height 0.7, so the direction between them is horizontal.
        Vector3 playerPos = new Vector3(EntityManager.MainPlayer.transform.position.x, 0.7f, EntityManager.MainPlayer.transform.position.z);
        Vector3 desCirclePos = new Vector3(desCircleX, 0.7f, desCircleZ);
        Vector3 startToEnd = desCirclePos - playerPos;
        // Atan2(z, x) measures from +X toward +Z. A destination straight along +Z gives 90
        // degrees, applied as the z turn after a 90-degree x turn.
        float angle = Mathf.Atan2(startToEnd.z, startToEnd.x) * Mathf.Rad2Deg;
        // With a radius of 20, a player 25 away sees the line, and one 15 away does not.
        if (Vector3.Distance(playerPos, desCirclePos) > desCircleRadius)
        {
            lineRenderer.gameObject.SetActive(true);
            lineRenderer.gameObject.transform.position = playerPos;
            lineRenderer.gameObject.transform.rotation = Quaternion.Euler(90, 0, angle);
        }
        else
        {
            lineRenderer.gameObject.SetActive(false);
        }
    }
}
