// Stand-in machinery (engine stand-in): runs MonoBehaviour coroutines and Invoke/InvokeRepeating for StandIn.Player.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    internal static class Scheduler
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();
        sealed class Pending { public MonoBehaviour owner; public string method; public float at, repeat; }
        static readonly List<Pending> s_invokes = new List<Pending>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner != null ? owner.name : "") + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = owner, m_root = routine, m_method = method };
            c.m_stack.Push(routine);
            s_running.Add(c);
            Advance(c);
            return c;
        }

        // Runs the coroutine until its next yield; nested IEnumerators run inside it.
        static void Advance(Coroutine c)
        {
            c.m_lastFrame = Time.frameCount;
            c.m_wait = null;
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (System.Exception ex) { Debug.LogException(ex); Finish(c); return; }
                if (c.m_done) return;
                if (!moved)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator e && !(y is CustomYieldInstruction)) { c.m_stack.Push(e); continue; }
                if (y is Coroutine other && other.m_done) continue;
                c.m_wait = y;
                if (y is WaitForSeconds w) c.m_resumeAt = Time.time + w.m_Seconds;
                return;
            }
        }

        static void Finish(Coroutine c) { c.m_done = true; s_running.Remove(c); }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.m_wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || c.m_lastFrame == Time.frameCount) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= c.m_resumeAt;
                case Coroutine other: return other.m_done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case AsyncOperation op: return op.isDone;
                // Any other yielded value, such as WaitForFixedUpdate, resumes on the next frame's
                // ordinary pass; Unity instead holds a WaitForFixedUpdate until after the physics
                // step.
                default: return true;
            }
        }

        /// <summary>Resumes every coroutine whose wait is over (endOfFrame: those waiting for WaitForEndOfFrame).</summary>
        public static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c.m_done) continue;
                if (c.m_owner == null) { Finish(c); continue; }
                bool ready;
                try { ready = Ready(c, endOfFrame); }
                catch (System.Exception e) { Debug.LogException(e); Finish(c); continue; }
                if (ready) Advance(c);
            }
        }

        public static void Stop(MonoBehaviour owner, IEnumerator routine, Coroutine co, string method)
        {
            foreach (Coroutine c in s_running.ToArray())
                if (c.m_owner == owner && (c == co || (routine != null && c.m_root == routine) || (method != null && c.m_method == method)))
                    Finish(c);
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_running.ToArray()) if (ReferenceEquals(c.m_owner, owner)) Finish(c);
        }

        public static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_invokes.Add(new Pending { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }

        public static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(p => ReferenceEquals(p.owner, owner) && (method == null || p.method == method));
        }

        public static void RunInvokes()
        {
            foreach (Pending p in s_invokes.ToArray())
            {
                if (p.owner == null) { s_invokes.Remove(p); continue; }
                if (Time.time < p.at || !s_invokes.Contains(p)) continue;
                if (p.repeat > 0f) p.at += p.repeat; else s_invokes.Remove(p);
                if (p.owner.isActiveAndEnabled || p.repeat <= 0f)
                    if (!Lifecycle.Send(p.owner, p.method, null)) Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
            }
        }

        /// <summary>Forgets everything (a new Player run).</summary>
        public static void Reset() { s_running.Clear(); s_invokes.Clear(); }
    }
}
