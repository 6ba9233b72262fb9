// Stand-in for UnityEngine.Material (engine stand-in): the shader, the named colours, floats and
// vectors, and the keywords set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stores whatever colours, floats, vectors and keywords are set, keyed by name, and draws
    /// nothing; the copy constructor copies the source's shader, name, values and keywords.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        private readonly HashSet<string> m_keywords = new HashSet<string>();

        private Material() { }

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> v in source.m_values) m_values[v.Key] = v.Value;
            m_keywords.UnionWith(source.m_keywords);
        }

        public Shader shader { get; set; }

        /// <summary>Unset colours read as white.</summary>
        public Color GetColor(string name) { object v; return m_values.TryGetValue(name, out v) ? (Color)v : Color.white; }
        public void SetColor(string name, Color value) { m_values[name] = value; }
        public void SetFloat(string name, float value) { m_values[name] = value; }
        public void SetVector(string name, Vector4 value) { m_values[name] = value; }
        public void EnableKeyword(string keyword) { m_keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_keywords.Remove(keyword); }
    }
}
