// Stand-in machinery (engine stand-in): what Resources and AssetBundle give for a file or a missing asset:
// <name>.prefab.json -> a prefab GameObject (PrefabJson), another file -> a TextAsset, art (Sprite, Texture,
// AudioClip, Material, ...) -> a blank placeholder of the asked type carrying the asked name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class AssetLoader
    {
        static readonly Dictionary<(Type, string), Object> s_placeholders = new Dictionary<(Type, string), Object>();

        /// <summary>A blank object of the type named name (one per type and name); null for TextAsset, Object or an abstract type.</summary>
        public static Object Placeholder(Type type, string name)
        {
            if (type == null || type == typeof(Object) || type == typeof(TextAsset) || type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            if (s_placeholders.TryGetValue((type, name), out Object o) && o) return o;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name);
                SceneRegistry.RemoveRoot(go);
                o = type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : AddAssetComponent(go, type);
            }
            else
            {
                o = type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? (Object)Activator.CreateInstance(type, true) : (Object)RuntimeHelpers.GetUninitializedObject(type);
                o.name = name;
                // As Unity's serializer leaves a loaded asset: its public arrays empty, not null.
                foreach (System.Reflection.FieldInfo f in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                    if (f.FieldType.IsArray && f.GetValue(o) == null) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
            return s_placeholders[(type, name)] = o;
        }

        static Component AddAssetComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            return c;
        }

        /// <summary>The asset a file gives when asked as type (null: any).</summary>
        public static Object FromFile(string file, Type type)
        {
            string name = AssetName(file);
            type = type ?? typeof(Object);
            if (file.EndsWith(".prefab.json", StringComparison.OrdinalIgnoreCase) && type != typeof(TextAsset))
            {
                if (!type.IsAssignableFrom(typeof(GameObject)) && !typeof(Component).IsAssignableFrom(type)) return Placeholder(type, name);
                GameObject go = PrefabJson.Load(file);
                return type.IsAssignableFrom(typeof(GameObject)) ? go : go.GetComponent(type);
            }
            if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file), name);
            return Placeholder(type, name);
        }

        /// <summary>What a missing asset gives: a placeholder for art, null for text and untyped requests.</summary>
        public static Object Missing(string name, Type type) { return Placeholder(type, Path.GetFileName(name)); }

        /// <summary>File name without its extension (and without ".prefab.json").</summary>
        public static string AssetName(string file)
        {
            string f = Path.GetFileName(file);
            if (f.EndsWith(".prefab.json", StringComparison.OrdinalIgnoreCase)) return f.Substring(0, f.Length - ".prefab.json".Length);
            return Path.GetFileNameWithoutExtension(f);
        }
    }
}
