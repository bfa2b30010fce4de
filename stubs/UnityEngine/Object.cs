// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform, RectTransform): a scene of GameObjects in memory, no renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a null check here: an object passed to Destroy still tests true, while in Unity a
        /// destroyed object tests false.
        /// </summary>
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null);

        public override string ToString() => name;

        /// <summary>Clones the original's whole GameObject hierarchy under parent, running Awake on the clone's behaviours, and returns the clone's counterpart of original.</summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneInto(parent, map);
            foreach (Component c in copy.GetComponentsInChildren<Component>(true))
                c.RemapReferences(map);
            copy.AwakeAll();
            copy.name = source.name + "(Clone)";
            return (T)map[original];
        }

        /// <summary>
        /// The rotation is ignored here, unlike Unity, which applies it to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            (copy as GameObject ?? ((Component)(Object)copy).gameObject).transform.position = position;
            return copy;
        }

        /// <summary>
        /// Takes effect at once here, while Unity destroys the object at the end of the current
        /// frame's update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.activeSelf = false;
                go.transform.SetParent(null);
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                    GameObject.s_scene.Remove(t.gameObject);
            }
            else if (obj is Component c)
                c.gameObject.m_components.Remove(c);
        }

        /// <summary>
        /// Components on inactive GameObjects are found too here, while Unity's FindObjectsOfType
        /// skips them by default.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
            => GameObject.s_scene.SelectMany(go => go.m_components).OfType<T>().ToArray();
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public sealed class GameObject : Object
    {
        /// <summary>Every GameObject that is alive, the scene that Physics and FindObjectsOfType look through.</summary>
        internal static readonly List<GameObject> s_scene = new List<GameObject>();

        internal readonly List<Component> m_components = new List<Component>();

        public GameObject() : this("New Game Object") { }

        /// <summary>A RectTransform among components becomes the object's transform, as for UI objects.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            s_scene.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public Transform transform => (Transform)m_components[0];
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Activating an object runs the Awake of every behaviour in it that has not run yet.</summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy) AwakeAll();
        }

        internal void AwakeAll()
        {
            foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>())
                b.RunAwake();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Creates the component and, on an active object, runs its Awake, as the engine does.</summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy) (component as MonoBehaviour)?.RunAwake();
            return component;
        }

        private void Attach(Component component)
        {
            component.m_gameObject = this;
            m_components.Add(component);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();

        /// <summary>Depth first, this object before its children.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeSelf) return;
            found.AddRange(go.m_components.OfType<T>());
            foreach (Transform child in go.transform.m_children)
                Collect(child.gameObject, found, includeInactive);
        }

        internal GameObject CloneInto(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.m_components.Clear();
            map[this] = copy;
            foreach (Component c in m_components)
            {
                Component cc = c.CloneFor(copy);
                copy.m_components.Add(cc);
                map[c] = cc;
            }
            copy.activeSelf = activeSelf;
            copy.transform.m_children.Clear();
            copy.transform.m_parent = null;
            copy.transform.SetParent(parent);
            foreach (Transform child in transform.m_children)
                child.gameObject.CloneInto(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;

        public override string name
        {
            get => m_gameObject.name;
            set => m_gameObject.name = value;
        }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>This object first, then each parent up to the root.</summary>
        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too here, while Unity's GetComponentInParent skips
            // them by default.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponents<T>().FirstOrDefault();
                if (found != null) return found;
            }
            return default(T);
        }

        internal virtual Component CloneFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.m_gameObject = owner;
            (copy as MonoBehaviour)?.ResetAwake();
            return copy;
        }

        /// <summary>Fields that point into the cloned hierarchy are pointed at the clone's counterparts.</summary>
        internal void RemapReferences(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(this) is Object o && map.TryGetValue(o, out Object mapped))
                        f.SetValue(this, mapped);
                }
            }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        private bool m_awoken;

        internal void ResetAwake() => m_awoken = false;

        /// <summary>Runs the most derived Awake once in the behaviour's life.</summary>
        internal void RunAwake()
        {
            if (m_awoken) return;
            m_awoken = true;
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo awake = t.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (awake != null)
                {
                    awake.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;

        /// <summary>World position: the parents' positions added up (the stand-in has no rotation or scale).</summary>
        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }

        public Transform parent
        {
            get => m_parent;
            set => SetParent(value);
        }

        public int childCount => m_children.Count;

        /// <summary>
        /// Keeps localPosition, so the world position shifts to follow the new parent, while
        /// Unity's SetParent keeps the world position unless told otherwise.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            m_parent?.m_children.Remove(this);
            m_parent = newParent;
            newParent?.m_children.Add(this);
        }

        public Transform GetChild(int index) => m_children[index];
        public int GetSiblingIndex() => m_parent == null ? 0 : m_parent.m_children.IndexOf(this);

        public void SetAsLastSibling()
        {
            if (m_parent == null) return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Add(this);
        }

        /// <summary>A direct child by name, or null.</summary>
        public Transform Find(string n) => m_children.FirstOrDefault(c => c.name == n);

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Transform)base.CloneFor(owner);
            typeof(Transform).GetField(nameof(m_children), BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, new List<Transform>());
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
    }
}
