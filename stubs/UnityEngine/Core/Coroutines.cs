// Stand-in for UnityEngine yield instructions (engine stand-in): Coroutine, YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_method;
        internal readonly System.Collections.Generic.Stack<IEnumerator> m_stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object m_wait;
        internal float m_resumeAt;
        internal int m_lastFrame = -1;
        internal bool m_done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    /// <summary>A yieldable operation; whoever runs it sets progress and calls StandInComplete().</summary>
    public class AsyncOperation : YieldInstruction
    {
        bool m_isDone;
        public bool isDone { get { return m_isDone; } }
        /// <summary>
        /// Settable here, whereas Unity's progress is read-only.
        /// </summary>
        public float progress { get; set; }
        /// <summary>
        /// A handler added after StandInComplete is never called here; Unity calls it at once when
        /// the operation has already completed.
        /// </summary>
        public event Action<AsyncOperation> completed;
        /// <summary>Stand-in hook: marks the operation done (progress 1) and fires completed.</summary>
        public void StandInComplete()
        {
            if (m_isDone) return;
            m_isDone = true; progress = 1f;
            completed?.Invoke(this);
        }
    }
}
