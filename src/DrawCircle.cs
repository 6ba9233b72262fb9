using UnityEngine;

/// <summary>
/// A zone ring on a map. CirclePoint (world x/z) and radius (world units) are converted to map
/// points; the object moves to the ring's centre (plus mapPos, the map's offset) and its
/// LineRenderer gets the ring's points around it, kept inside UpperLeftPos..LowerRightPos when
/// isLimit is set. A ring given a MapFogControl pushes its map radius to the fog whenever
/// UpdateMapFogRadius is set.
/// </summary>
public class DrawCircle : MonoBehaviour
{
    public bool isLimit;
    public Vector3 CirclePoint;
    public float radius;
    public MapFogControl mapFogControl;
    public bool UpdateMapFogRadius;
    public bool IsNeedLineRender = true;
    public Vector3 UpperLeftPos;
    public Vector3 LowerRightPos;
    public Vector3 mapPos;
    public int segments = 64;

    private LineRenderer m_line;

    /// <summary>The ring's centre and radius in map units, as last drawn.</summary>
    public Vector3 mapCenter { get; private set; }
    public float mapRadius { get; private set; }

    void Update()
    {
        // Only a scene with a map (a scene_list_cfg row) has map points.
        if (NetObjectManager.Scene == null || ConfigManager.Get<SceneListCfgLoader>().GetConfig("scene_" + NetObjectManager.Scene.ConfigID) == null)
        {
            return;
        }
        Vector3 center = GameItemUtil.WorldPosTranslateToMapPoint(CirclePoint);
        Vector3 edge = GameItemUtil.WorldPosTranslateToMapPoint(CirclePoint + new Vector3(radius, 0, 0));
        mapCenter = center + mapPos;
        mapRadius = Mathf.Abs(edge.x - center.x);
        transform.localPosition = mapCenter;

        if (UpdateMapFogRadius && mapFogControl != null)
        {
            mapFogControl.SetRadius(mapRadius);
            UpdateMapFogRadius = false;
        }

        if (m_line == null)
        {
            m_line = GetComponent<LineRenderer>();
        }
        if (m_line == null)
        {
            return;
        }
        if (!IsNeedLineRender || mapRadius <= 0)
        {
            m_line.positionCount = 0;
            return;
        }
        m_line.positionCount = segments + 1;
        for (int i = 0; i <= segments; i++)
        {
            float a = 2 * Mathf.PI * i / segments;
            Vector3 p = mapCenter + new Vector3(Mathf.Cos(a) * mapRadius, Mathf.Sin(a) * mapRadius, 0);
            if (isLimit)
            {
                p.x = Mathf.Clamp(p.x, UpperLeftPos.x, LowerRightPos.x);
                p.y = Mathf.Clamp(p.y, LowerRightPos.y, UpperLeftPos.y);
            }
            m_line.SetPosition(i, p - mapCenter);
        }
    }
}
