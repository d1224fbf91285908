// Stand-in for the Unity engine (no engine runs here): Object, the base of every engine object (null-equality after Destroy, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null, as in Unity.
        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.Clone(go, go);
            if (original is Component c) return Cloner.Clone(c.gameObject, c);
            throw new NotSupportedException("Instantiate copies GameObjects and components only: " + original.GetType().Name);
        }

        // Inside a frame the object goes at the end of the frame; outside a frame at once.
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (Player.inFrame) Player.pendingDestroys.Add(obj);
            else Player.DestroyNow(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) Player.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in FindAll(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        // Components (or GameObjects) on GameObjects active in the hierarchy, in creation order.
        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in Player.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
    }
}
