// Stand-in for Unity's objects and components: the members that the game calls, doing their work
// on the scene that Player (the stand-in's own driver) keeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        /// <summary>Destroyed objects compare equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        /// <summary>Takes effect at the end of the frame; null is ignored.</summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is null))
            {
                Player.toDestroy.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.keptOnLoad = true;
        }

        /// <summary>Components of that type on active objects, in the order the objects were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Player.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);

        /// <summary>
        /// Deep-copies the object's tree. Fields that point into the original tree point into the
        /// copy, events are copied, and the copy's components get Awake.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, instantiateInWorldSpace);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        if (value is Object o && map.TryGetValue(o, out Object mapped))
                        {
                            value = mapped;
                        }
                        else if (value is Events.UnityEvent e)
                        {
                            value = e.Copy();
                        }
                        // Every instance field is copied here, private or not. References that are
                        // neither mapped Objects nor UnityEvents, such as lists and arrays, stay
                        // shared with the original. Unity copies only serialized fields and gives
                        // serialized lists and arrays copies of their own; its other fields keep
                        // the values that the constructor sets.
                        field.SetValue(pair.Value, value);
                    }
                }
            }
            foreach (Component component in copy.GetComponentsInChildren())
            {
                Player.Awake(component);
            }
            return (T)(original is GameObject ? copy : map[original]);
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            bool isRect = source.transform is RectTransform;
            var copy = new GameObject(source.name, isRect ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (isRect)
            {
                ((RectTransform)copy.transform).anchoredPosition = ((RectTransform)source.transform).anchoredPosition;
                ((RectTransform)copy.transform).rect = ((RectTransform)source.transform).rect;
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                CopyTree(source.transform.GetChild(i).gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;

        public GameObject() : this("New Game Object") { }

        /// <summary>A RectTransform among the types becomes the object's transform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Player.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; internal set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Turning an object on wakes the components that have not had Awake yet.</summary>
        public void SetActive(bool value)
        {
            // Only Awake is sent when an object turns on, and nothing is sent when it turns off.
            // Unity also sends OnEnable and OnDisable to the enabled behaviours.
            activeSelf = value;
            if (value && activeInHierarchy)
            {
                foreach (Component component in GetComponentsInChildren())
                {
                    Player.Awake(component);
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                Player.Awake(component);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal IEnumerable<Component> GetComponentsInChildren() =>
            components.Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren()));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awoken, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal readonly List<(IEnumerator routine, float time, int frame)> coroutines = new List<(IEnumerator, float, int)>();
        internal readonly List<(string method, float time)> invokes = new List<(string, float)>();

        /// <summary>Runs to the first yield now; null resumes next frame, WaitForSeconds once the time has passed.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Player.Step(this, routine);
            return new Coroutine();
        }

        /// <summary>Calls the named method, public or not, once the seconds have passed.</summary>
        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
