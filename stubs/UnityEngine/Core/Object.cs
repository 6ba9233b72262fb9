// Stand-in for UnityEngine.Object (engine stand-in): Unity's null semantics, Destroy, Instantiate, DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_nextId;
        readonly int m_id = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_destroyed; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        /// <summary>Destroys at the end of the current frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            SceneRegistry.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (IsNull(obj)) return;
            // allowDestroyingAssets is ignored here; Unity refuses to destroy an asset unless it
            // is true.
            SceneRegistry.DestroyNow(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Here a child marks its whole root hierarchy; Unity only accepts root objects and
            // warns for a child.
            if (go != null) go.transform.root.gameObject.m_scene = SceneRegistry.DontDestroyOnLoadScene;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object { return (T)Clone(original, parent, instantiateInWorldSpace); }

        static Object Clone(Object original, Transform parent, bool worldSpace)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                // A shallow copy: reference fields stay shared with the original, while Unity
                // copies serialized fields by value.
                Object plain = (Object)original.MemberwiseClone();
                typeof(Object).GetField("m_id", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(plain, ++s_nextId);
                plain.name = original.name + "(Clone)";
                return plain;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = ObjectCloner.CloneHierarchy(go, parent, worldSpace, map);
            copy.name = go.name + "(Clone)";
            return original is GameObject ? copy : (Object)map[original];
        }
    }
}
