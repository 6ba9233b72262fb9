// Stand-in machinery (engine stand-in): MonoBehaviour messages (Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnDestroy, OnApplicationQuit, ...) found by reflection, private ones included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    internal static class Lifecycle
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived method of that name taking argCount parameters (0 or 1), or null.</summary>
        public static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            return s_methods[key] = found;
        }

        public static bool Has(MonoBehaviour mb, string message) { return FindMethod(mb.GetType(), message, 0) != null; }

        /// <summary>Calls a message; exceptions are logged like Unity does. A returned IEnumerator runs as a coroutine.</summary>
        public static bool Send(MonoBehaviour mb, string message, object arg)
        {
            MethodInfo m = arg != null ? FindMethod(mb.GetType(), message, 1) : null;
            if (m == null) m = FindMethod(mb.GetType(), message, 0);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // Any message that returns an IEnumerator runs as a coroutine here, Awake and
                // Update included, which Unity does not allow.
                if (r is IEnumerator e && !mb.m_destroyed) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return true;
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.m_awoken = true;
            Send(mb, "Awake", null);
        }

        static void Enable(MonoBehaviour mb)
        {
            mb.m_onEnabled = true;
            Send(mb, "OnEnable", null);
        }

        static void Disable(MonoBehaviour mb)
        {
            mb.m_onEnabled = false;
            Send(mb, "OnDisable", null);
        }

        public static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            SceneRegistry.s_behaviours.Add(mb);
            if (!c.gameObject.activeInHierarchy) return;
            Awake(mb);
            if (mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        public static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go); else Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_destroyed || !go.activeInHierarchy) continue;
                if (!mb.m_awoken) Awake(mb);
                if (mb.m_enabled && !mb.m_onEnabled && !mb.m_destroyed && go.activeInHierarchy) Enable(mb);
            }
            foreach (Transform t in go.m_transform.m_children.ToArray())
                if (t.m_gameObject.m_activeSelf && go.activeInHierarchy) Activate(t.m_gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                if (mb.m_onEnabled) Disable(mb);
                Scheduler.StopAll(mb);
            }
            foreach (Transform t in go.m_transform.m_children.ToArray())
                if (t.m_gameObject.m_activeSelf) Deactivate(t.m_gameObject);
        }

        public static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.m_destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.m_enabled && !mb.m_onEnabled) { if (!mb.m_awoken) Awake(mb); Enable(mb); }
            else if (!mb.m_enabled && mb.m_onEnabled) Disable(mb);
        }

        /// <summary>OnDisable then OnDestroy for a component going away; it then reads as null.</summary>
        public static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_onEnabled) Disable(mb);
                Scheduler.StopAll(mb);
                Scheduler.CancelInvoke(mb, null);
                if (mb.m_awoken) Send(mb, "OnDestroy", null);
                SceneRegistry.s_behaviours.Remove(mb);
            }
            c.m_destroyed = true;
            c.m_gameObject?.m_components.Remove(c);
        }

        public static void DestroyGameObject(GameObject go)
        {
            if (go.m_destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            DestroyTree(go);
            Transform t = go.m_transform;
            if (t.m_parent != null) t.m_parent.m_children.Remove(t);
            t.m_parent = null;
            SceneRegistry.s_roots.Remove(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
                if (!(c is Transform)) DestroyComponent(c);
            foreach (Transform ch in go.m_transform.m_children.ToArray()) DestroyTree(ch.m_gameObject);
            go.m_transform.m_destroyed = true;
            go.m_destroyed = true;
        }

        /// <summary>Start for every active, enabled behaviour not yet started (repeats for ones created meanwhile).</summary>
        public static void RunStarts()
        {
            // Stops after ten passes and leaves behaviours created deeper than that unstarted by
            // this call; Unity has no such limit.
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in SceneRegistry.s_behaviours.ToArray())
                {
                    if (mb.m_started || !mb.m_awoken || mb.m_destroyed || !mb.isActiveAndEnabled) continue;
                    mb.m_started = true; any = true;
                    Send(mb, "Start", null);
                }
                if (!any) return;
            }
        }

        /// <summary>Sends a per-frame message (Update, LateUpdate, ...) to every started, active and enabled behaviour.</summary>
        public static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in SceneRegistry.s_behaviours.ToArray())
                if (mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled && Has(mb, message)) Send(mb, message, null);
        }

        /// <summary>Sends a message to every live behaviour, enabled or not (OnApplicationQuit).</summary>
        public static void BroadcastAll(string message)
        {
            foreach (MonoBehaviour mb in SceneRegistry.s_behaviours.ToArray())
                if (!mb.m_destroyed && Has(mb, message)) Send(mb, message, null);
        }
    }
}
