// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, MonoBehaviour,
// Transform): a plain replacement so that the game's scripts run without Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextInstanceId;
        private readonly int _instanceId = ++_nextInstanceId;
        internal bool destroyed;

        public string name { get; set; }

        public int GetInstanceID() { return _instanceId; }

        // As in Unity, a destroyed object, or null, tests false.
        public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }

        public static void Destroy(Object obj)
        {
            if (!obj) { return; }
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                foreach (Transform child in gameObject.transform.children.ToArray()) { Destroy(child.gameObject); }
                foreach (Component component in gameObject.components.ToArray()) { Destroy(component); }
                gameObject.transform.parent = null;
                GameObject.all.Remove(gameObject);
            }
            else if (obj is Component)
            {
                Component component = (Component)obj;
                component.gameObject.components.Remove(component);
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.awoken) { behaviour.Call("OnDestroy"); }
            }
            obj.destroyed = true;
        }

        // Copies a GameObject with its components, their field values and its children.
        public static GameObject Instantiate(GameObject original)
        {
            return Clone(original, original.name + "(Clone)", null);
        }

        private static GameObject Clone(GameObject original, string name, Transform parent)
        {
            GameObject clone = new GameObject(name);
            clone.tag = original.tag;
            clone.SetActive(original.activeSelf);
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                if (component is Transform) { continue; }
                Component copy = clone.AddComponent(component.GetType());
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(copy, field.GetValue(component));
                    }
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, child.gameObject.name, clone.transform);
            }
            return clone;
        }

        // The stand-in loads no other scene, so every object already stays.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool _activeSelf = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get { return _activeSelf; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            all.Add(this);
        }

        internal bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { _activeSelf = value; }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null) { EngineHost.Register(behaviour); }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) { break; }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return all.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        // Runs the script's own message method (Awake, Start, Update, OnDestroy) if it has one.
        internal void Call(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null) { method.Invoke(this, null); }
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
        }

        // As in Unity, a new parent keeps the world position.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 worldPosition = position;
                if (_parent != null) { _parent.children.Remove(this); }
                _parent = value;
                if (_parent != null) { _parent.children.Add(this); }
                localPosition = _parent == null ? worldPosition : worldPosition - _parent.position;
            }
        }
    }
}
