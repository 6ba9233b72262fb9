// Stand-in for UnityEngine.Animator (engine stand-in): keeps the parameters the game sets and the
// state each layer was last told to play; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        private readonly Dictionary<int, string> m_states = new Dictionary<int, string>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorCullingMode cullingMode { get; set; }
        public bool applyRootMotion { get; set; }

        /// <summary>Ready to play once it has a controller and its object is active.</summary>
        public bool isInitialized { get { return runtimeAnimatorController != null && isActiveAndEnabled; } }

        /// <summary>
        /// Unlike Unity's fixed hash, this uses .NET string hashing, so the values differ from
        /// Unity's and can change between runs.
        /// </summary>
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        public bool GetBool(string name) { object v; return m_parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetBool(string name, bool value) { m_parameters[name] = value; }
        public float GetFloat(string name) { object v; return m_parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public void SetFloat(string name, float value) { m_parameters[name] = value; }
        public void SetInteger(string name, int value) { m_parameters[name] = value; }
        /// <summary>
        /// The trigger stays set here, while Unity clears a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { m_parameters[name] = true; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { m_states[layer < 0 ? 0 : layer] = stateName; }
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) { Play(stateName, layer); }

        public override string StandInDescribe()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<int, string> s in m_states) parts.Add("layer" + s.Key + "=" + s.Value);
            foreach (KeyValuePair<string, object> p in m_parameters) parts.Add(p.Key + "=" + p.Value);
            return parts.Count == 0 ? null : "Animator " + string.Join(" ", parts);
        }
    }
}
