// Stand-in for UnityEngine.MonoBehaviour (engine stand-in): messages by reflection (see StandIn.Lifecycle), coroutines, Invoke.
using System.Collections;
using StandIn;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started, m_onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Lifecycle.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            return Scheduler.Start(this, e, methodName);
        }
        /// <summary>
        /// Only the by-name overload exists here; Unity also stops a coroutine given its
        /// IEnumerator or Coroutine.
        /// </summary>
        public void StopCoroutine(string methodName) { Scheduler.Stop(this, null, null, methodName); }
        public void StopAllCoroutines() { Scheduler.StopAll(this); }

        public void Invoke(string methodName, float time) { Scheduler.Invoke(this, methodName, time, -1f); }
    }
}
