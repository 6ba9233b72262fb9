// Stand-in machinery (engine stand-in): the one list of live root objects, their scenes, live behaviours and
// pending destroys. SceneManagement, FindObjectOfType and StandIn.Player work from here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    public static class SceneRegistry
    {
        public const string DontDestroyOnLoadScene = "DontDestroyOnLoad";
        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        sealed class PendingDestroy { public UnityEngine.Object target; public float at; }
        static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();

        /// <summary>Name of the scene new objects join (SceneManager sets it when it loads a scene).</summary>
        public static string ActiveSceneName { get; set; } = "Main";

        /// <summary>Live root objects (all scenes, DontDestroyOnLoad included), in creation order.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return s_roots; } }

        /// <summary>Moves a root object to another scene.</summary>
        public static void MoveToScene(GameObject go, string scene) { go.transform.root.gameObject.m_scene = scene; }

        /// <summary>Destroys every root object except DontDestroyOnLoad ones.</summary>
        public static void UnloadAllScenes()
        {
            foreach (GameObject go in s_roots.ToArray())
                if (go.m_scene != DontDestroyOnLoadScene) Lifecycle.DestroyGameObject(go);
        }

        /// <summary>Every live GameObject, depth first from each root; inactive ones only if asked.</summary>
        public static IEnumerable<GameObject> AllGameObjects(bool includeInactive)
        {
            foreach (GameObject root in s_roots.ToArray())
                foreach (GameObject go in Walk(root, includeInactive)) yield return go;
        }

        static IEnumerable<GameObject> Walk(GameObject go, bool includeInactive)
        {
            if (go.m_destroyed || (!includeInactive && !go.m_activeSelf)) yield break;
            yield return go;
            foreach (Transform t in go.transform.m_children.ToArray())
                foreach (GameObject c in Walk(t.m_gameObject, includeInactive)) yield return c;
        }

        /// <summary>Live objects of a type (GameObject or a component type, interfaces too).</summary>
        public static IEnumerable<UnityEngine.Object> FindObjectsOfType(Type type, bool includeInactive)
        {
            foreach (GameObject go in AllGameObjects(includeInactive))
            {
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (Component c in go.m_components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_destroyed) yield return c;
            }
        }

        internal static void AddRoot(GameObject go) { s_roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }

        internal static void ScheduleDestroy(UnityEngine.Object obj, float t)
        {
            s_destroys.Add(new PendingDestroy { target = obj, at = Time.time + t });
        }

        internal static void DestroyNow(UnityEngine.Object obj)
        {
            if (obj is GameObject go) Lifecycle.DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c) Lifecycle.DestroyComponent(c);
            else obj.m_destroyed = true;
        }

        /// <summary>Runs the destroys that are due (end of frame).</summary>
        internal static void RunDestroys()
        {
            foreach (PendingDestroy p in s_destroys.ToArray())
            {
                if (p.at > Time.time) continue;
                s_destroys.Remove(p);
                if (p.target) DestroyNow(p.target);
            }
        }

        /// <summary>Destroys everything and forgets all state (a fresh Player).</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_roots.ToArray()) Lifecycle.DestroyGameObject(go);
            s_roots.Clear(); s_behaviours.Clear(); s_destroys.Clear();
            ActiveSceneName = "Main";
            Scheduler.Reset();
        }
    }
}
