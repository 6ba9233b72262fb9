// Stand-in for UnityEngine.MonoBehaviour (engine stand-in): messages by reflection (see StandIn.Lifecycle), coroutines, Invoke.
using System.Collections;
using StandIn;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started, m_onEnabled;

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Lifecycle.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            return Scheduler.Start(this, e, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Scheduler.Stop(this, routine, null, null); }
        public void StopCoroutine(Coroutine routine) { Scheduler.Stop(this, null, routine, null); }
        public void StopCoroutine(string methodName) { Scheduler.Stop(this, null, null, methodName); }
        public void StopAllCoroutines() { Scheduler.StopAll(this); }

        public void Invoke(string methodName, float time) { Scheduler.Invoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.Invoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Scheduler.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Scheduler.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
