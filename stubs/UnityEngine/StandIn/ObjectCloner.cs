// Stand-in machinery (engine stand-in): Object.Instantiate's deep copy of a hierarchy and its components' fields.
// Game components copy what Unity serializes (public or [SerializeField] fields of serializable types; references
// into the copied hierarchy are remapped); stand-in components copy all their fields. Delegates are never copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class ObjectCloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_engine = typeof(Object).Assembly;

        public static GameObject CloneHierarchy(GameObject src, Transform parent, bool worldSpace, Dictionary<object, object> map)
        {
            GameObject copy = Shell(src, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c) CopyComponent(c, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, worldSpace);
            if (copy.activeInHierarchy) Lifecycle.Activate(copy);
            return copy;
        }

        // Objects and components without any message run yet.
        static GameObject Shell(GameObject src, Dictionary<object, object> map)
        {
            var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.m_activeSelf = src.m_activeSelf;
            go.layer = src.layer; go.tag = src.tag;
            map[src] = go; map[src.transform] = go.transform;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                go.m_components.Add(nc);
                if (nc is MonoBehaviour mb) SceneRegistry.s_behaviours.Add(mb);
                map[c] = nc;
            }
            foreach (Transform ch in src.transform.m_children)
            {
                GameObject cc = Shell(ch.m_gameObject, map);
                SceneRegistry.RemoveRoot(cc);
                cc.transform.m_parent = go.transform;
                go.transform.m_children.Add(cc.transform);
            }
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).m_enabled = b.m_enabled;
            Type stop = src is Transform ? typeof(Component) : src is MonoBehaviour ? typeof(MonoBehaviour) : src is Behaviour ? typeof(Behaviour) : typeof(Component);
            for (Type t = src.GetType(); t != null && t != stop; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (t == typeof(Transform) && (f.Name == "m_parent" || f.Name == "m_children")) continue;
                    if (!Copied(f, t.Assembly == s_engine)) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), t.Assembly == s_engine, map));
                }
        }

        static bool Copied(FieldInfo f, bool engineType)
        {
            if (IsDelegateLike(f.FieldType)) return false;
            if (engineType) return true;
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !HasAttribute(f, "SerializeField")) return false;
            return Serializable(f.FieldType);
        }

        static bool HasAttribute(FieldInfo f, string name)
        {
            foreach (object a in f.GetCustomAttributes(true)) if (a.GetType().Name == name || a.GetType().Name == name + "Attribute") return true;
            return false;
        }

        static bool IsDelegateLike(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsDelegateLike(t.GetElementType());
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsDelegateLike(t.GetGenericArguments()[0]);
        }

        // What Unity's serializer keeps: primitives, strings, enums, engine types, arrays/Lists of those, [Serializable] game classes.
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == s_engine) return true;
            // Arrays and Lists of arrays or Lists pass this check, though Unity's serializer keeps
            // no nested arrays or lists.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(object).Assembly) return false;
#pragma warning disable SYSLIB0050
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface;
#pragma warning restore SYSLIB0050
        }

        static object CloneValue(object v, bool engineType, Dictionary<object, object> map)
        {
            // A null field of a [Serializable] game class stays null here, whereas Unity's
            // serializer fills such fields with new instances.
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (t.IsPrimitive || t.IsEnum || v is string || v is Type || v is Delegate) return v;
            if (map.TryGetValue(v, out object seen)) return seen;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), engineType, map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(CloneValue(e, engineType, map));
                return nl;
            }
            // engine and system structs hold no object references; the game's [Serializable] structs may
            if (t.IsValueType && (t.Assembly == s_engine || t.Assembly == typeof(object).Assembly)) return v;
            // a plain class or game struct: field by field
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            // Recording the copy keeps shared references and cycles shared in the clone, whereas
            // Unity's serializer copies each plain class reference separately.
            map[v] = copy;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(Fields))
                {
                    bool engine = engineType || bt.Assembly == s_engine || bt.Assembly == typeof(object).Assembly;
                    if (Copied(f, engine)) f.SetValue(copy, CloneValue(f.GetValue(v), engine, map));
                }
            return copy;
        }
    }
}
