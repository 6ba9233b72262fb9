// Stand-in for UnityEngine.GameObject (engine stand-in): active state, components, Find, tag and layer.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal string m_scene;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_scene = SceneRegistry.ActiveSceneName;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            SceneRegistry.AddRoot(this);
            foreach (Type t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and reports an error for others.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity rejects a tag that is not defined in
        /// the tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return !m_destroyed;
            }
        }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            Lifecycle.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return SwapToRectTransform();
            if (type == typeof(Transform)) return m_transform;
            // RequireComponent is not read here: Unity also adds the components a type requires,
            // this stub adds only the one asked for.
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Lifecycle.Added(c);
            return c;
        }

        // In Unity adding a RectTransform replaces the Transform.
        RectTransform SwapToRectTransform()
        {
            if (m_transform is RectTransform r0) return r0;
            var r = new RectTransform();
            r.CopyFrom(m_transform);
            int i = m_components.IndexOf(m_transform);
            m_components[i] = r;
            m_transform = r;
            return r;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); Collect(this, typeof(T), false, true, l); return l.ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            var l = new List<Component>(); Collect(this, type, true, includeInactive, l);
            return l.Count > 0 ? l[0] : null;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(this, typeof(T), true, includeInactive, l); return l.ToArray(); }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
                if (t.m_gameObject.activeInHierarchy) { Component c = t.m_gameObject.GetComponent(type); if (c != null) return c; }
            return null;
        }

        // Depth-first, the object itself first, like Unity.
        static void Collect<T>(GameObject go, Type type, bool children, bool includeInactive, List<T> into)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) into.Add((T)(object)c);
            if (!children) return;
            foreach (Transform ch in go.m_transform.m_children.ToArray()) Collect(ch.m_gameObject, type, true, includeInactive, into);
        }

        /// <summary>Finds an active object by name, or by path "a/b/c" from a root ("/a/b" = root only).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rootOnly = name[0] == '/';
            string path = rootOnly ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            foreach (GameObject root in SceneRegistry.Roots)
            {
                if (!root.activeInHierarchy) continue;
                if (slash < 0)
                {
                    if (root.name == path) return root;
                    if (rootOnly) continue;
                    Transform t = FindActiveByName(root.m_transform, path);
                    if (t != null) return t.m_gameObject;
                }
                else
                {
                    var hits = new List<Transform>();
                    FindPathEverywhere(root.m_transform, path, rootOnly, hits);
                    foreach (Transform t in hits) if (t.m_gameObject.activeInHierarchy) return t.m_gameObject;
                }
            }
            return null;
        }
        static Transform FindActiveByName(Transform t, string n)
        {
            foreach (Transform c in t.m_children)
            {
                if (!c.m_gameObject.m_activeSelf) continue;
                if (c.name == n) return c;
                Transform r = FindActiveByName(c, n);
                if (r != null) return r;
            }
            return null;
        }
        static void FindPathEverywhere(Transform t, string path, bool rootOnly, List<Transform> hits)
        {
            int slash = path.IndexOf('/');
            if (t.name == path.Substring(0, slash)) { Transform r = t.Find(path.Substring(slash + 1)); if (r != null) hits.Add(r); }
            if (rootOnly) return;
            foreach (Transform c in t.m_children) FindPathEverywhere(c, path, false, hits);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just gives null here; Unity throws a UnityException for
            // it.
            foreach (GameObject go in SceneRegistry.AllGameObjects(false)) if (go.tag == tag) return go;
            return null;
        }
    }
}
