// Stand-in for the Unity engine (no engine runs here): GameObject, a named, taggable holder of components in a transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        Transform ownTransform;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
        /// in the project is set.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get { return ownTransform; } }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            ownTransform = new Transform();
            Attach(ownTransform);
            Player.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = ownTransform; t != null; t = t.parentTransform)
                    if (!t.gameObject.active) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            Player.HierarchyChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = AddWithoutMessages(type);
            if (activeInHierarchy && c is MonoBehaviour mb) Player.Wake(mb);
            return c;
        }

        // Adds the component (and the ones its [RequireComponent] asks for) with no life-cycle call.
        internal Component AddWithoutMessages(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(ownTransform is RectTransform)) ReplaceTransform(new RectTransform());
                return ownTransform;
            }
            for (var t = type; t != null; t = t.BaseType)
                foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), false))
                    if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddWithoutMessages(rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        void ReplaceTransform(RectTransform rt)
        {
            var old = ownTransform;
            rt.owner = this;
            rt.CopyPlacement(old);
            rt.parentTransform = old.parentTransform;
            if (rt.parentTransform != null) rt.parentTransform.children[rt.parentTransform.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var child in rt.children) child.parentTransform = rt;
            components[components.IndexOf(old)] = rt;
            old.destroyed = true;
            ownTransform = rt;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        // Depth first, self included; inactive GameObjects (and what is below them) only when asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (go.destroyed || (!includeInactive && !go.active)) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.ownTransform.children) Collect(child.gameObject, includeInactive, list);
        }
    }
}
