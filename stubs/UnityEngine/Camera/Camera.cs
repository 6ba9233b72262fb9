// Stand-in for UnityEngine.Camera (engine stand-in): a perspective camera's settings and plain
// projection geometry; nothing is drawn.
using StandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private Matrix4x4? m_worldToCamera;

        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float farClipPlane { get; set; } = 1000f;

        /// <summary>Nothing is drawn outside Unity.</summary>
        public void Render() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }

        /// <summary>The first enabled, active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in SceneRegistry.FindObjectsOfType(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>From the transform (looking down -z in camera space) unless set.</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get { return m_worldToCamera ?? Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1, 1, -1)).inverse; }
            set { m_worldToCamera = value; }
        }

        public void ResetWorldToCameraMatrix() { m_worldToCamera = null; }

        /// <summary>A world point in screen pixels (origin bottom-left); z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = worldToCameraMatrix.MultiplyPoint(position);
            float depth = -p.z;
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float d = Mathf.Abs(depth) < 1e-6f ? 1e-6f : depth;
            float x = p.x / d / (tan * Screen.width / Screen.height);
            float y = p.y / d / tan;
            return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, depth);
        }

        /// <summary>The ray from the camera through a screen pixel (origin bottom-left).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (position.x / Screen.width * 2f - 1f) * tan * Screen.width / Screen.height;
            float y = (position.y / Screen.height * 2f - 1f) * tan;
            Matrix4x4 cameraToWorld = worldToCameraMatrix.inverse;
            Vector3 origin = cameraToWorld.MultiplyPoint(Vector3.zero);
            return new Ray(origin, cameraToWorld.MultiplyVector(new Vector3(x, y, -1f)));
        }
    }
}
