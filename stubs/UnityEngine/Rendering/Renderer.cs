// Stand-in for UnityEngine.Renderer (engine stand-in): the materials, shown flag and shadow mode.
// As in Unity, material/materials give this renderer its own copies on first use; sharedMaterial(s)
// are the ones shared with other renderers.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_shared = new Material[0];
        private bool m_instanced;

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_shared.Clone(); }
            set { m_shared = value != null ? (Material[])value.Clone() : new Material[0]; m_instanced = false; }
        }

        public Material sharedMaterial
        {
            get { return m_shared.Length > 0 ? m_shared[0] : null; }
            set { sharedMaterials = new Material[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_instanced)
                {
                    for (int i = 0; i < m_shared.Length; i++)
                    {
                        // These copies keep the source's name, whereas Unity's instanced materials
                        // gain an " (Instance)" suffix.
                        if (m_shared[i] != null) m_shared[i] = new Material(m_shared[i]);
                    }
                    m_instanced = true;
                }
                return (Material[])m_shared.Clone();
            }
            set { sharedMaterials = value; m_instanced = true; }
        }

        public Material material
        {
            get { Material[] all = materials; return all.Length > 0 ? all[0] : null; }
            set { materials = new Material[] { value }; }
        }
    }
}
