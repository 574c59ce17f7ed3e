// Stand-in for the Unity engine's GameObject, Component and Transform: the scene hierarchy, tags, layers, activation and component lookup.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A scene object: a Transform plus components. A new object joins the active scene at once.
    /// </summary>
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool inScene = true;
        [NonSerialized] internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            transform.awoken = true;
            components.Add(transform);
            EngineHost.sceneObjects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value)
            {
                EngineHost.ChangeHierarchy(this, () => active = value);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Awake runs at once when the object is active in the scene, except during a scene build,
        /// which runs it when it returns.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.Attach(this);
            components.Add(c);
            if (EngineHost.deferAwake == 0 && inScene && activeInHierarchy)
            {
                EngineHost.Wake(this);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>
        /// Self first, then the children depth-first; inactive objects are skipped, as in Unity.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            if (go.activeInHierarchy)
            {
                found.AddRange(go.components.OfType<T>());
                foreach (Transform child in go.transform.children)
                {
                    Collect(child.gameObject, found);
                }
            }
        }

        /// <summary>
        /// The searches look at active scene objects, in creation order.
        /// </summary>
        public static GameObject Find(string name) => EngineHost.sceneObjects.Find(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) =>
            EngineHost.sceneObjects.Find(g => g.tag == tag && g.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineHost.sceneObjects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    /// <summary>
    /// Something attached to a GameObject; its name and tag are the object's.
    /// </summary>
    public class Component : Object
    {
        [NonSerialized] private GameObject m_GameObject;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject.transform;

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        public override string name
        {
            get => m_GameObject.name;
            set => m_GameObject.name = value;
        }

        internal void Attach(GameObject go) => m_GameObject = go;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
    }

    /// <summary>
    /// Position, rotation, scale and the parent/child links. The world position is the parent's
    /// world position plus the local position (rotation and scale are left out of that sum).
    /// </summary>
    public class Transform : Component
    {
        private Vector3 m_LocalPosition;
        private Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] private Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Vector3 position
        {
            get => m_Parent is null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
            set => m_LocalPosition = m_Parent is null ? value : value - m_Parent.position;
        }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        /// <summary>
        /// Its own scale times every parent's.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_Parent is null ? Vector3.one : m_Parent.lossyScale;
                return new Vector3(s.x * m_LocalScale.x, s.y * m_LocalScale.y, s.z * m_LocalScale.z);
            }
        }

        public Transform parent => m_Parent;

        public int childCount => children.Count;

        /// <summary>
        /// With worldPositionStays the world position is kept, otherwise the local one. A child put
        /// under a prefab becomes part of the prefab.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            for (Transform t = parent; !(t is null); t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    throw new InvalidOperationException("A transform can't be parented under itself.");
                }
            }
            EngineHost.ChangeHierarchy(gameObject, () =>
            {
                Vector3 world = position;
                Detach();
                if (!(parent is null))
                {
                    Attach(parent);
                }
                if (worldPositionStays)
                {
                    position = world;
                }
            });
            if (!(parent is null) && !parent.gameObject.inScene && gameObject.inScene)
            {
                EngineHost.MakePrefab(gameObject);
            }
        }

        internal void Attach(Transform parent)
        {
            m_Parent = parent;
            parent.children.Add(this);
        }

        internal void Detach()
        {
            m_Parent?.children.RemoveAll(t => ReferenceEquals(t, this));
            m_Parent = null;
        }

        /// <summary>
        /// A direct child by name, inactive ones included.
        /// </summary>
        public Transform Find(string n) => children.Find(t => t.name == n);

        public void Translate(Vector3 translation) => position += translation;
    }
}
