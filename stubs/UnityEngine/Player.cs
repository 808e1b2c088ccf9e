// The stand-in's own driver, not part of Unity's API. Unity does not run here: this keeps the
// scene's objects, builds the scenes that the host registers, takes the mouse and keys that the
// host feeds, and runs frames that call the components' messages as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        const float FixedDeltaTime = 0.02f;

        internal static bool building, mouseHeld, mouseDown, mouseUp;
        internal static Vector3 mousePosition;
        internal static KeyCode key;
        internal static string pendingScene;
        static KeyCode nextKey;
        static bool mouseWasHeld;
        static float fixedTime;
        static int frame;
        static GameObject hovered;

        /// <summary>The name of the scene last built.</summary>
        public static string SceneName { get; private set; }
        /// <summary>Set by Application.Quit.</summary>
        public static bool HasQuit { get; internal set; }
        /// <summary>The GUI labels drawn in the last frame.</summary>
        public static List<string> Labels { get; } = new List<string>();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>The prefab is kept out of the running scene; Resources.Load finds it by its path.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            objects.RemoveAll(go => go.transform.root == prefab.transform);
            prefabs[path] = prefab;
        }

        /// <summary>A fresh launch: every object goes, the clock starts again and the scene is built.</summary>
        public static void Start(string scene)
        {
            objects.ForEach(go => go.keptOnLoad = false);
            Time.time = fixedTime = 0;
            HasQuit = mouseHeld = mouseWasHeld = false;
            pendingScene = null;
            hovered = null;
            toDestroy.Clear();
            Load(scene);
        }

        /// <summary>Where the mouse is, in screen pixels from the bottom left, and whether its left button is held.</summary>
        public static void SetMouse(float x, float y, bool held)
        {
            mousePosition = new Vector3(x, y, 0);
            mouseHeld = held;
        }

        /// <summary>The key is down for the next frame.</summary>
        public static void PressKey(KeyCode pressed) => nextKey = pressed;

        public static void Frame(float seconds)
        {
            frame++;
            Time.time += seconds;
            Time.deltaTime = seconds;
            mouseDown = mouseHeld && !mouseWasHeld;
            mouseUp = !mouseHeld && mouseWasHeld;
            mouseWasHeld = mouseHeld;
            key = nextKey;
            nextKey = KeyCode.None;

            foreach (Component component in Live().Where(c => !c.started))
            {
                component.started = true;
                Send(component, "Start");
            }
            for (fixedTime += seconds; fixedTime >= FixedDeltaTime; fixedTime -= FixedDeltaTime)
            {
                Time.deltaTime = FixedDeltaTime;
                Send("FixedUpdate");
                Time.deltaTime = seconds;
            }
            Hover();
            Send("Update");
            foreach (MonoBehaviour behaviour in Live().OfType<MonoBehaviour>())
            {
                foreach (var invoke in behaviour.invokes.Where(i => i.time <= Time.time).ToList())
                {
                    behaviour.invokes.Remove(invoke);
                    Send(behaviour, invoke.method);
                }
                foreach (var coroutine in behaviour.coroutines.Where(c => c.time <= Time.time && c.frame < frame).ToList())
                {
                    behaviour.coroutines.Remove(coroutine);
                    Step(behaviour, coroutine.routine);
                }
            }
            Labels.Clear();
            Send("OnGUI");
            EndFrame();
        }

        static void EndFrame()
        {
            DestroyPending();
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
        }

        /// <summary>Objects destroyed in a frame or in a scene's Awake go before any Start reaches them.</summary>
        static void DestroyPending()
        {
            foreach (Object obj in toDestroy.ToList())
            {
                if (obj is GameObject go)
                {
                    Remove(go);
                }
                else if (obj is Component component && !component.destroyed)
                {
                    component.gameObject.components.Remove(component);
                    component.destroyed = true;
                }
            }
            toDestroy.Clear();
        }

        /// <summary>Every object not kept by DontDestroyOnLoad goes; the scene is built, then woken.</summary>
        static void Load(string scene)
        {
            pendingScene = null;
            objects.Where(go => go.transform.parent == null && !go.keptOnLoad).ToList().ForEach(Remove);
            building = true;
            try
            {
                scenes[scene]();
            }
            finally
            {
                building = false;
            }
            SceneName = scene;
            foreach (Component component in Live())
            {
                Awake(component);
            }
            DestroyPending();
        }

        static void Remove(GameObject go)
        {
            go.transform.parent?.children.Remove(go.transform);
            foreach (Component component in go.GetComponentsInChildren().ToList())
            {
                component.destroyed = component.gameObject.destroyed = true;
                objects.Remove(component.gameObject);
            }
        }

        /// <summary>A snapshot of the components on active objects, so messages may add or remove objects.</summary>
        static List<Component> Live() =>
            objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).ToList();

        internal static void Awake(Component component)
        {
            if (!building && !component.awoken && component.gameObject.activeInHierarchy)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
        }

        static void Send(string message)
        {
            foreach (Component component in Live().Where(c => c.started))
            {
                if (!component.destroyed && component.gameObject.activeInHierarchy)
                {
                    Send(component, message);
                }
            }
        }

        /// <summary>OnMouseExit goes to the object the mouse left, OnMouseOver to the nearest collider under it.</summary>
        static void Hover()
        {
            Camera camera = Camera.main;
            GameObject over = camera != null && Physics.Raycast(camera.ScreenPointToRay(mousePosition), out RaycastHit hit, 1000f, camera.cullingMask)
                ? hit.collider.gameObject : null;
            if (hovered != null && hovered != over)
            {
                hovered.components.ToList().ForEach(c => Send(c, "OnMouseExit"));
            }
            hovered = over;
            over?.components.ToList().ForEach(c => Send(c, "OnMouseOver"));
        }

        /// <summary>Calls the named method, public or not, that takes no arguments.</summary>
        static void Send(Component component, string message)
        {
            Type type = component.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Throw(e.InnerException);
            }
        }

        internal static void Step(MonoBehaviour behaviour, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                behaviour.coroutines.Add((routine, Time.time + wait, frame));
            }
        }
    }
}
