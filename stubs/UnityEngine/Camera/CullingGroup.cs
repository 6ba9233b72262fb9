// Stand-in for UnityEngine.CullingGroup (engine stand-in): a sphere is visible when it lies at least
// partly in front of the target camera (plain geometry, no frustum sides or occlusion).
using System;

namespace UnityEngine
{
    public class CullingGroup : IDisposable
    {
        private BoundingSphere[] m_spheres = new BoundingSphere[0];
        private int m_count;

        public Camera targetCamera { get; set; }
        public bool enabled { get; set; } = true;

        public void SetBoundingSpheres(BoundingSphere[] array) { m_spheres = array; m_count = array.Length; }
        public void SetBoundingSphereCount(int count) { m_count = count; }

        public bool IsVisible(int index)
        {
            if (!enabled || targetCamera == null || index < 0 || index >= m_count)
            {
                return false;
            }
            BoundingSphere s = m_spheres[index];
            Vector3 inCamera = targetCamera.worldToCameraMatrix.MultiplyPoint(s.position);
            return inCamera.z - s.radius < 0f;
        }

        public void Dispose() { m_spheres = new BoundingSphere[0]; m_count = 0; }
    }
}
