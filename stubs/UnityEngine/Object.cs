// Stand-in for the Unity engine's object model (not Unity itself): objects, game objects,
// components and transforms, with Unity's rule that a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        /// <summary>
        /// Works only on game objects, because a component fails the cast here. Unity instead
        /// clones the component's game object and returns the matching component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Clone((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Takes effect at once, so the object is gone as soon as the call returns. Unity waits
        /// until the end of the current frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                    Destroy(child.gameObject);
                go.transform.parent = null;
                foreach (Component c in go.components)
                    c.destroyed = true;
                Engine.objects.Remove(go);
            }
            else if (o is Component c)
                c.gameObject.components.Remove(c);
            if (!ReferenceEquals(o, null))
                o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is GameObject go ? go.transform : ((Component)target).transform;
            while (t.parent != null)
                t = t.parent;
            t.gameObject.keep = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        private bool m_active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            m_active = value;
            if (value)
                Engine.Awaken(this);
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.Awaken(this);
            return c;
        }

        /// <summary>Calls the named method, private ones included, on every enabled behaviour.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
                return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                if (b.enabled)
                    Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>Positions are world positions; moving a transform moves its children with it.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 m_position;
        private Transform m_parent;

        public Quaternion rotation { get; set; }

        public Vector3 position
        {
            get { return m_position; }
            set
            {
                Vector3 delta = value - m_position;
                m_position = value;
                foreach (Transform child in children)
                    child.position += delta;
            }
        }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                m_parent?.children.Remove(this);
                m_parent = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }
}
