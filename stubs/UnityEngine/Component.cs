// Stand-in for the Unity engine (no engine runs here): Component, Behaviour, MonoBehaviour, Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && !destroyed) Player.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && !destroyed && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        // Life-cycle state kept by the player.
        internal bool awoken, started, onEnableCalled;

        public void Invoke(string methodName, float time) { Player.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { Player.invokes.RemoveAll(i => i.target == this); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        internal void CopyPlacement(Transform from)
        {
            m_LocalPosition = from.m_LocalPosition;
            m_LocalRotation = from.m_LocalRotation;
            m_LocalScale = from.m_LocalScale;
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        /// <summary>
        /// Rotate: Unity composes the turn with the current rotation about the object's local axes,
        /// which is not in general the same as adding the Euler angles as this stub does.
        /// </summary>
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        // World position is the parent's world position plus the local one (no rotation or scale).
        public Vector3 position
        {
            get { return parentTransform == null ? m_LocalPosition : parentTransform.position + m_LocalPosition; }
            set { m_LocalPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        // Keeps the world position.
        public void SetParent(Transform newParent)
        {
            if (newParent == parentTransform) return;
            var world = position;
            bool was = owner.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            position = world;
            Player.HierarchyChanged(owner, was);
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            m_LocalRotation = Quaternion.Euler(m_LocalRotation.eulerAngles + new Vector3(xAngle, yAngle, zAngle));
        }

        /// <summary>
        /// Unity's Translate moves along the object's own rotated axes; here the offset is added to
        /// localPosition exactly as given.
        /// </summary>
        public void Translate(float x, float y, float z) { m_LocalPosition = m_LocalPosition + new Vector3(x, y, z); }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Unity measures anchoredPosition from the anchors; this stub only reads and writes the x
        /// and y of localPosition.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
