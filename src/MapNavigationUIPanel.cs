using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The minimap. The map picture (m_miniMap) moves under the fixed self marker so that the player
/// stays in the middle; teammates from team_rec get the markers "team_player_1..4" on the map, in
/// RGuid order as on the whole map. The rings follow the scene's circle properties. isStart is
/// set once the scene's StartTime has passed (the battle has begun). A click on the map opens
/// MapWholePanel.
/// </summary>
[XLua.Hotfix]
public class MapNavigationUIPanel : UIBase
{
    [UIComponentManifest(typeof(MapNavigationUIPanelManifest))]
    public string panelData;

    private MapNavigationUIPanelManifest manifest;

    public bool isStart;

    private Transform m_self;

    private Transform[] m_teamPlayers = new Transform[4];

    private List<long> m_teamGuids = new List<long>();

    private Vector3 m_curPosition;

    private bool m_placed;

    protected override void Init()
    {
        manifest = ReadManifest<MapNavigationUIPanelManifest>(panelData);
        m_self = cacheTransform.Find("self");
        for (int i = 0; i < m_teamPlayers.Length; i++)
        {
            m_teamPlayers[i] = manifest.m_miniMap.transform.Find("team_player_" + (i + 1));
        }
        SetButton(manifest.m_mapTrigger, EventTriggerType.PointerClick, ClickMap);
    }

    protected override void OnStart()
    {
        isStart = false;
        m_placed = false;
        SetActive(manifest.startBattle.gameObject, false);
        SetActive(manifest.m_extendMap.gameObject, false);
        InitCircle();
        UpdateTeamPlayerPos();
        UpdateSelfPos();
    }

    protected override void Register()
    {
        NetObjectManager.Scene.RegisterPropertyChange(ScenePropertyChange);
    }

    protected override void UnRegister()
    {
        if (NetObjectManager.Scene != null)
        {
            NetObjectManager.Scene.UnregisterPropertyChange(ScenePropertyChange);
        }
    }

    protected override void OnClose()
    {
        isStart = false;
    }

    protected override void OnUpdate()
    {
        UpdateSelfPos();
        if (!isStart)
        {
            long startTime = NetObjectManager.Scene.GetProperty<long>("StartTime", 0);
            if (startTime > 0 && startTime <= ServerTimeManager.GetServerTime())
            {
                isStart = true;
                SetActive(manifest.startBattle.gameObject, true);
            }
        }
    }

    /// <summary>
    /// Moves the map so the player's point sits under the self marker, after a move of more than
    /// 0.5, and writes the player's position and the distance to the safe ring.
    /// </summary>
    private void UpdateSelfPos()
    {
        PlayerEntity player = EntityManager.MainPlayer;
        if (player == null || !HasMap())
        {
            return;
        }
        Vector3 newPos = player.transform.position;
        if (m_placed && Vector3.Distance(m_curPosition, newPos) <= 0.5f)
        {
            return;
        }
        m_placed = true;
        m_curPosition = newPos;
        Vector3 mapPoint = GameItemUtil.WorldPosTranslateToMapPoint(newPos);
        manifest.m_miniMap.transform.localPosition = -mapPoint;
        if (m_self != null)
        {
            m_self.localEulerAngles = new Vector3(0, 0, -player.transform.eulerAngles.y);
        }
        SetText(manifest.m_mapPos, string.Format("{0},{1}", Mathf.RoundToInt(newPos.x), Mathf.RoundToInt(newPos.z)));
        SetSafeDistance();
    }

    /// <summary>Only a scene with a map (a scene_list_cfg row) has map points.</summary>
    private static bool HasMap()
    {
        return NetObjectManager.Scene != null && ConfigManager.Get<SceneListCfgLoader>().GetConfig("scene_" + NetObjectManager.Scene.ConfigID) != null;
    }

    private void SetSafeDistance()
    {
        float radius = NetObjectManager.Scene.GetProperty<float>("CircleRadius", 0);
        SetActive(manifest.info.gameObject, radius > 0);
        if (radius <= 0)
        {
            return;
        }
        Vector3 center = new Vector3(NetObjectManager.Scene.GetProperty<float>("CircleX", 0), 0, NetObjectManager.Scene.GetProperty<float>("CircleZ", 0));
        Vector3 flat = new Vector3(m_curPosition.x, 0, m_curPosition.z);
        float distance = Mathf.Max(0, Vector3.Distance(flat, center) - radius);
        SetText(manifest.safeDistanceText, Mathf.RoundToInt(distance).ToString());
    }

    private void InitCircle()
    {
        NetObject scene = NetObjectManager.Scene;
        manifest.CirclePoint.CirclePoint = new Vector3(scene.GetProperty<float>("DesCircleX", 0), 0, scene.GetProperty<float>("DesCircleZ", 0));
        manifest.CirclePoint.radius = scene.GetProperty<float>("DesCircleRadius", 0);
        manifest.ShrunkOnRing.CirclePoint = new Vector3(scene.GetProperty<float>("CircleX", 0), 0, scene.GetProperty<float>("CircleZ", 0));
        manifest.ShrunkOnRing.radius = scene.GetProperty<float>("CircleRadius", 0);
    }

    private void ScenePropertyChange(NetObject netObj, string propName, object oldVal, object newVal)
    {
        switch (propName)
        {
            case "DesCircleX":
            case "DesCircleZ":
            case "DesCircleRadius":
            case "CircleX":
            case "CircleZ":
            case "CircleRadius":
                InitCircle();
                m_placed = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Rebuilds the teammate markers from team_rec (column 0 RGuid, 13-15 position).
    /// </summary>
    public void UpdateTeamPlayerPos()
    {
        NetObject player = NetObjectManager.MainPlayer;
        if (!HasMap())
        {
            return;
        }
        m_teamGuids.Clear();
        int rowNum = player == null ? 0 : player.GetRecordRowNum("team_rec");
        List<KeyValuePair<long, Vector3>> rows = new List<KeyValuePair<long, Vector3>>();
        for (int i = 0; i < rowNum; i++)
        {
            long rguid = GameConvert.LongConvert(player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_RGUID));
            Vector3 pos = new Vector3(GameConvert.FloatConvert(player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_POSITIONX)),
                GameConvert.FloatConvert(player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_POSITIONY)),
                GameConvert.FloatConvert(player.GetRecordValue("team_rec", i, (int)TEAM_REC.TEAM_REC_POSITIONZ)));
            rows.Add(new KeyValuePair<long, Vector3>(rguid, pos));
        }
        rows.Sort((a, b) => a.Key.CompareTo(b.Key));
        for (int i = 0; i < m_teamPlayers.Length; i++)
        {
            if (m_teamPlayers[i] == null)
            {
                continue;
            }
            bool show = i < rows.Count;
            SetActive(m_teamPlayers[i].gameObject, show);
            if (show)
            {
                m_teamPlayers[i].localPosition = GameItemUtil.WorldPosTranslateToMapPoint(rows[i].Value);
            }
        }
        foreach (KeyValuePair<long, Vector3> row in rows)
        {
            m_teamGuids.Add(row.Key);
        }
    }

    /// <summary>
    /// Moves the marker of one teammate; unknown guids are ignored.
    /// </summary>
    public void UpdateMapPos(long RGuid, Vector3 newPos)
    {
        int index = m_teamGuids.IndexOf(RGuid);
        if (index < 0 || index >= m_teamPlayers.Length || m_teamPlayers[index] == null)
        {
            return;
        }
        m_teamPlayers[index].localPosition = GameItemUtil.WorldPosTranslateToMapPoint(newPos);
    }

    /// <summary>
    /// Points the player at the map once a spawn point may be chosen: shows the extend-map tip
    /// and plays its tween.
    /// </summary>
    public void SetTipsTween()
    {
        SetActive(manifest.m_extendMap.gameObject, true);
        SimpleTween tween = manifest.m_extendMap.GetComponent<SimpleTween>();
        if (tween != null)
        {
            tween.Play();
        }
    }

    private void ClickMap(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("MapWholePanel", UILAYER.HIGH);
    }
}
