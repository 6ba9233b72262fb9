using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What an entity sees: a fan of viewAngle degrees and viewRadius metres around it (turned by l
/// degrees, raised by d metres), cut short by whatever a ray hits. The outline is kept in
/// viewPoints (world positions, a polygon on the XZ plane, the eye first) and drawn into
/// viewMeshFilter's mesh.
/// </summary>
public class FieldOfView : MonoBehaviour
{
    public MeshFilter viewMeshFilter;
    public float meshResolution = 1;
    public float viewAngle = 360;
    public float viewRadius = 10;
    public float l;
    public float d;
    public List<Vector3> viewPoints = new List<Vector3>();

    private bool running;
    private bool keepUpdating;

    /// <param name="once">work the outline out now only, instead of every frame</param>
    public void StartFieldOfView(bool once)
    {
        keepUpdating = !once;
        running = true;
        DrawFieldOfView();
    }

    void LateUpdate()
    {
        if (running && keepUpdating)
        {
            DrawFieldOfView();
        }
    }

    private void DrawFieldOfView()
    {
        Vector3 eye = transform.position + Vector3.up * d;
        int stepCount = Mathf.Max(1, Mathf.RoundToInt(viewAngle * meshResolution));
        float stepAngle = viewAngle / stepCount;
        float startAngle = transform.eulerAngles.y - viewAngle / 2 + l;

        viewPoints.Clear();
        viewPoints.Add(eye);
        for (int i = 0; i <= stepCount; i++)
        {
            float angle = (startAngle + stepAngle * i) * Mathf.Deg2Rad;
            Vector3 dir = new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle));
            RaycastHit hit;
            viewPoints.Add(Physics.Raycast(eye, dir, out hit, viewRadius) ? hit.point : eye + dir * viewRadius);
        }

        if (viewMeshFilter != null)
        {
            DrawMesh();
        }
    }

    private void DrawMesh()
    {
        Transform meshTransform = viewMeshFilter.transform;
        Vector3[] vertices = new Vector3[viewPoints.Count];
        int[] triangles = new int[(viewPoints.Count - 2) * 3];
        for (int i = 0; i < viewPoints.Count; i++)
        {
            vertices[i] = meshTransform.InverseTransformPoint(viewPoints[i]);
            if (i < viewPoints.Count - 2)
            {
                triangles[i * 3] = 0;
                triangles[i * 3 + 1] = i + 1;
                triangles[i * 3 + 2] = i + 2;
            }
        }

        if (viewMeshFilter.mesh == null)
        {
            viewMeshFilter.mesh = new Mesh();
        }
        viewMeshFilter.mesh.Clear();
        viewMeshFilter.mesh.vertices = vertices;
        viewMeshFilter.mesh.triangles = triangles;
    }
}
