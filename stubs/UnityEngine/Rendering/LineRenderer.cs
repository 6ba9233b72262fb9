// Stand-in for UnityEngine.LineRenderer (engine stand-in): the line's points and width.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        private Vector3[] m_positions = new Vector3[0];

        public float startWidth { get; set; } = 1f;

        public int positionCount
        {
            get { return m_positions.Length; }
            set { System.Array.Resize(ref m_positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
    }
}
