// Stand-in for the Vectrosity plug-in's VectorLine: a named line of 3D points with a colour and
// width. Nothing is rendered; the points are kept so the line's shape can be read back.
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        public string name;
        public Vector3[] points3;
        public float lineWidth;
        public Color color = Color.white;

        /// <param name="lineMaterial">Vectrosity's material (or texture); unused here.</param>
        public VectorLine(string name, Vector3[] points, Object lineMaterial, float width)
        {
            this.name = name;
            points3 = points ?? new Vector3[0];
            lineWidth = width;
        }

        /// <summary>Places the points evenly round a circle about origin, in the plane facing up;
        /// the last point closes the circle.</summary>
        public void MakeCircle(Vector3 origin, Vector3 up, float radius)
        {
            int count = points3.Length;
            if (count == 0) return;
            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, up);
            int segments = count > 1 ? count - 1 : 1;
            for (int i = 0; i < count; i++)
            {
                float angle = 2f * Mathf.PI * i / segments;
                Vector3 local = new Vector3(Mathf.Cos(angle) * radius, 0f, Mathf.Sin(angle) * radius);
                points3[i] = origin + rotation * local;
            }
        }

        public void SetColor(Color color) { this.color = color; }

        public void Draw3D() { }

        /// <summary>Makes a line through the points in the given colour and draws it.</summary>
        public static VectorLine SetLine3D(Color color, params Vector3[] points)
        {
            VectorLine line = new VectorLine("Line", (Vector3[])points.Clone(), null, 1f);
            line.SetColor(color);
            line.Draw3D();
            return line;
        }

        public static void Destroy(ref VectorLine line) { line = null; }
    }
}
