using UnityEngine;

/// <summary>
/// A zone ring on the map: the circle at CirclePoint (world) with radius (world metres), drawn into
/// this object's LineRenderer in map space, moved by mapPos and, with isLimit, kept inside
/// UpperLeftPos..LowerRightPos. With UpdateMapFogRadius set it passes its map radius to
/// mapFogControl once.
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
    public int segments = 60;

    void Update()
    {
        Vector3 center = GameItemUtil.WorldPosTranslateToMapPoint(CirclePoint);
        float mapRadius = (GameItemUtil.WorldPosTranslateToMapPoint(CirclePoint + Vector3.right * radius) - center).magnitude;
        if (UpdateMapFogRadius && mapFogControl != null)
        {
            mapFogControl.SetRadius(mapRadius);
            UpdateMapFogRadius = false;
        }
        LineRenderer line = GetComponent<LineRenderer>();
        if (line == null)
        {
            return;
        }
        line.enabled = IsNeedLineRender;
        if (!IsNeedLineRender)
        {
            return;
        }
        line.positionCount = segments + 1;
        for (int i = 0; i <= segments; i++)
        {
            float angle = Mathf.PI * 2 * i / segments;
            Vector3 p = center + mapPos + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * mapRadius;
            if (isLimit)
            {
                p.x = Mathf.Clamp(p.x, UpperLeftPos.x, LowerRightPos.x);
                p.y = Mathf.Clamp(p.y, LowerRightPos.y, UpperLeftPos.y);
            }
            line.SetPosition(i, p);
        }
    }
}
