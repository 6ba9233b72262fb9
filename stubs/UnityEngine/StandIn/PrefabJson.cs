// Stand-in machinery (engine stand-in): reads the prefab/scene placeholder JSON form
//   {"name":..,"active":true,"components":[{"type":"TypeName","fields":{"f":value}}],"children":[..]}
// Field values: JSON scalars; arrays (T[], List<T>, or the floats of Vector2/3/4, Quaternion, Color, Rect);
// objects (a struct or class filled by member name); "@child/path" -> that GameObject (or, for a component or
// Transform field, its component of the field's type); "@child/path:Type" -> that component; "@" is the root.
// A plain string given to an engine asset field (Sprite, Texture, ...) becomes a placeholder with that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class PrefabJson
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        /// <summary>A prefab asset from a JSON file: not in any scene, no message run (Instantiate makes live copies).</summary>
        public static GameObject Load(string file) { return Parse(File.ReadAllText(file)); }

        /// <summary>A prefab asset from JSON text.</summary>
        public static GameObject Parse(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                var fields = new List<(Component, JsonElement)>();
                GameObject root = Build(doc.RootElement, null, fields);
                foreach (var (c, f) in fields)
                    foreach (JsonProperty p in f.EnumerateObject()) SetMember(c, p.Name, p.Value, root);
                return root;
            }
        }

        static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> fields)
        {
            string name = e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject";
            bool rect = false;
            if (e.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement c in comps.EnumerateArray()) rect |= c.GetProperty("type").GetString() == "RectTransform";
            var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            SceneRegistry.RemoveRoot(go);
            if (e.TryGetProperty("active", out JsonElement a)) go.m_activeSelf = a.GetBoolean();
            if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (parent != null) { go.transform.m_parent = parent; parent.m_children.Add(go.transform); }
            if (comps.ValueKind == JsonValueKind.Array)
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Component comp;
                    if (typeName == "Transform" || typeName == "RectTransform") comp = go.transform;
                    else
                    {
                        Type t = FindType(typeName);
                        if (t == null) { Debug.LogWarning("StandIn: prefab component type not found: " + typeName); continue; }
                        comp = (Component)Activator.CreateInstance(t, true);
                        comp.m_gameObject = go;
                        go.m_components.Add(comp);
                    }
                    if (c.TryGetProperty("enabled", out JsonElement en) && comp is Behaviour b) b.m_enabled = en.GetBoolean();
                    if (c.TryGetProperty("fields", out JsonElement f)) fields.Add((comp, f));
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement ch in children.EnumerateArray()) Build(ch, go.transform, fields);
            return go;
        }

        /// <summary>A type by name or full name across the loaded assemblies (the game's included).</summary>
        public static Type FindType(string name)
        {
            if (s_types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                foreach (Type t in types)
                    if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t))
                    {
                        found = t;
                        if (t.FullName == name) break;
                    }
                if (found != null && found.FullName == name) break;
            }
            return s_types[name] = found;
        }

        static void SetMember(object target, string member, JsonElement value, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                // Any field, public or private, and any writable property found up the type's base
                // chain can be set from the JSON, whereas Unity's serializer fills only public or
                // [SerializeField] fields and never calls property setters.
                FieldInfo f = t.GetField(member, Members | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
                PropertyInfo p = t.GetProperty(member, Members | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root)); return; }
            }
            Debug.LogWarning("StandIn: " + target.GetType().Name + " has no field " + member);
        }

        /// <summary>A JSON value as the given type (see the file comment).</summary>
        public static object Convert(JsonElement v, Type type, GameObject root)
        {
            Type under = Nullable.GetUnderlyingType(type);
            if (under != null) return v.ValueKind == JsonValueKind.Null ? null : Convert(v, under, root);
            switch (v.ValueKind)
            {
                case JsonValueKind.Null: return type.IsValueType ? Activator.CreateInstance(type) : null;
                case JsonValueKind.True: case JsonValueKind.False:
                    return type == typeof(string) ? v.GetBoolean().ToString() : System.Convert.ChangeType(v.GetBoolean(), type == typeof(object) ? typeof(bool) : type);
                case JsonValueKind.Number:
                    if (type.IsEnum) return Enum.ToObject(type, v.GetInt64());
                    if (type == typeof(object)) return v.GetDouble();
                    if (type == typeof(string)) return v.GetRawText();
                    return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
                case JsonValueKind.String:
                    string s = v.GetString();
                    if (s.StartsWith("@")) return Reference(s.Substring(1), type, root);
                    if (type == typeof(string) || type == typeof(object)) return s;
                    if (type.IsEnum) return Enum.Parse(type, s, true);
                    if (typeof(Object).IsAssignableFrom(type)) return AssetLoader.Placeholder(type, s);
                    return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
                case JsonValueKind.Array:
                    return FromArray(v, type, root);
                default:
                    object o = Activator.CreateInstance(type, true);
                    foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value, root);
                    return o;
            }
        }

        static object FromArray(JsonElement v, Type type, GameObject root)
        {
            int n = v.GetArrayLength();
            if (type.IsArray)
            {
                Array a = Array.CreateInstance(type.GetElementType(), n);
                int i = 0;
                foreach (JsonElement e in v.EnumerateArray()) a.SetValue(Convert(e, type.GetElementType(), root), i++);
                return a;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(type);
                foreach (JsonElement e in v.EnumerateArray()) l.Add(Convert(e, type.GetGenericArguments()[0], root));
                return l;
            }
            // a struct from its floats: Vector2/3/4, Quaternion, Color, Rect ...
            foreach (ConstructorInfo c in type.GetConstructors())
            {
                ParameterInfo[] ps = c.GetParameters();
                if (ps.Length != n || Array.Exists(ps, p => p.ParameterType != typeof(float))) continue;
                var args = new object[n];
                int i = 0;
                foreach (JsonElement e in v.EnumerateArray()) args[i++] = e.GetSingle();
                return c.Invoke(args);
            }
            throw new FormatException("StandIn: cannot read a JSON array as " + type.Name);
        }

        static object Reference(string s, Type type, GameObject root)
        {
            int colon = s.LastIndexOf(':');
            string path = colon >= 0 ? s.Substring(0, colon) : s;
            Transform t = path.Length == 0 || path == "." ? root.transform : root.transform.Find(path);
            if (t == null) { Debug.LogWarning("StandIn: prefab " + root.name + " has no child " + path); return null; }
            if (colon >= 0)
            {
                string typeName = s.Substring(colon + 1);
                if (typeName == "GameObject") return t.gameObject;
                if (typeName == "Transform" || typeName == "RectTransform") return t;
                foreach (Component c in t.gameObject.m_components) if (c.GetType().Name == typeName || c.GetType().FullName == typeName) return c;
                Debug.LogWarning("StandIn: " + path + " has no component " + typeName);
                return null;
            }
            if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(object)) return t.gameObject;
            return t.gameObject.GetComponent(type);
        }
    }
}
