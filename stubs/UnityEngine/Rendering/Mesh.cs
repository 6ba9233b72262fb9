// Stand-in for UnityEngine.Mesh (engine stand-in): vertex data and bounds.
namespace UnityEngine
{
    public class Mesh : Object
    {
        /// <summary>
        /// Gives the stored array itself, whereas Unity's getter returns a copy.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            triangles = new int[0];
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = default(Bounds);
                return;
            }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            for (int i = 1; i < vertices.Length; i++) b.Encapsulate(vertices[i]);
            bounds = b;
        }
    }
}
