// Stand-in for the Unity engine (no engine runs here): the copier behind Object.Instantiate (hierarchy, components, serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        // Copies the whole GameObject, then the serialized fields, then wakes the copy if it is active.
        public static Object Clone(GameObject root, Object wanted)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(root, null, map);
            copy.name = root.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            copy.active = root.active;
            if (copy.active) Player.HierarchyChanged(copy, false);
            return map[wanted];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.active = parent == null ? false : src.active;
            go.tag = src.tag;
            if (src.transform is RectTransform) go.AddWithoutMessages(typeof(RectTransform));
            go.transform.CopyPlacement(src.transform);
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c.destroyed || c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsCopyable(f.FieldType);
        }

        static bool IsCopyable(Type t)
        {
            // Every value type passes here, but Unity's serialization copies only primitives,
            // enums, its own structs and structs marked [Serializable], so a field holding any
            // other struct is copied by this stub and not by Unity's Instantiate.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays and lists whose elements are themselves arrays or lists count as copyable
            // here, while Unity does not serialize such nested containers and so does not copy
            // them into a clone.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsCopyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsCopyable(t.GetGenericArguments()[0]);
            // [Serializable] plain classes of the game or the engine (not .NET's own collections, delegates, interfaces).
            return t.IsClass && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            var t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (value is Array array)
            {
                var a = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) a.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return a;
            }
            if (value is IList list)
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in list) l.Add(CopyValue(e, map, depth));
                return l;
            }
            if (depth >= 10) return null;
            var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, n, map, depth + 1);
            return n;
        }
    }
}
