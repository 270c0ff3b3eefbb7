// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform). Only what the game, the example and the
// tests call; Engine.cs runs the frames. Positions are world positions: a parent does not move
// its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Copies the object and its children; the copies' public and [SerializeField] fields are
        /// set from the original's, references inside the copied tree pointing at the copies,
        /// before their Awake.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var copy = Clone(original, null, map);
            foreach (var pair in map) {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (copy.activeInHierarchy) {
                Engine.ActiveChanged(copy, true);
            }
            return copy;
        }

        private static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(original.name, original.activeSelf) { tag = original.tag };
            go.transform.parent = parent;
            map[original] = go;
            foreach (var c in original.components) {
                if (c == original.transform) {
                    map[c] = go.transform;
                } else {
                    var n = (Component) Activator.CreateInstance(c.GetType(), true);
                    go.Attach(n);
                    map[c] = n;
                }
            }
            foreach (var child in original.transform.children) {
                Clone(child.gameObject, go.transform, map);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is GameObject) {
                return;
            }
            for (var type = from.GetType(); type != typeof(Object); type = type.BaseType) {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) {
                        continue;
                    }
                    object value = f.GetValue(from);
                    object mapped;
                    if (value != null && map.TryGetValue(value, out mapped)) {
                        value = mapped;
                    }
                    f.SetValue(to, value);
                }
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component) target).gameObject;
            go.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Components of the type on objects active in the hierarchy.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public string tag = "Untagged";

        public bool activeSelf { get; private set; }

        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var type in components) {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            activeSelf = active;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy {
            get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>
        /// Activating wakes the components that were never awake, then enables them; deactivating
        /// disables them and stops their coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) {
                return;
            }
            bool before = activeInHierarchy;
            activeSelf = value;
            if (before != activeInHierarchy) {
                Engine.ActiveChanged(this, activeInHierarchy);
            }
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform && transform != null && component != transform) {
                components.Remove(transform);
                transform = (Transform) component;
            }
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        /// <summary>
        /// On an active object the component gets Awake then OnEnable at once; on an inactive one,
        /// when the object first becomes active. A Transform subtype replaces the transform.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component) Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy) {
                Engine.Wake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// Calls the method on every MonoBehaviour of the object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) {
                Engine.Send(b, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine to its first yield at once; the rest runs in the frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.routines.Remove(routine);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent {
            get { return parentTransform; }
            set {
                if (parentTransform != null) {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null) {
                    value.children.Add(this);
                }
            }
        }

        public int childCount {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Turns the position about the point and the rotation by the angle, about z (a 2D game
        /// turns nothing else); Vector3.back turns clockwise on screen.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float a = angle * axis.z * Mathf.Deg2Rad;
            Vector3 d = position - point;
            position = point + new Vector3(d.x * Mathf.Cos(a) - d.y * Mathf.Sin(a), d.x * Mathf.Sin(a) + d.y * Mathf.Cos(a), d.z);
            rotation = Quaternion.Euler(0, 0, rotation.eulerAngles.z + angle * axis.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
