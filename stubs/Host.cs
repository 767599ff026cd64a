// Stand-in for the Unity engine's player loop, not the real one: the host's side of the stand-in.
// A program registers scene builders, loads a scene, says which keys are held and where the mouse
// is, and runs frames of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Host
    {
        public const float FrameTime = 1f / 60;

        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static string activeScene = "";
        internal static string pendingScene;
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        // Keys that went down since the last frame
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<MonoBehaviour> toWake = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static int building;
        private static int frame;

        /// <summary>
        /// The mouse, in screen pixels.
        /// </summary>
        public static Vector3 mousePosition;

        private sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double since;
        }

        /// <summary>
        /// Clears the whole world, kept objects too, and the time, input and physics state.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in world) MarkDestroyed(gameObject);
            world.Clear();
            toDestroy.Clear();
            toWake.Clear();
            routines.Clear();
            scenes.Clear();
            Physics2D.ignoredPairs.Clear();
            Physics2D.ignoredLayers.Clear();
            Physics2D.touching.Clear();
            activeScene = "";
            pendingScene = null;
            held = new HashSet<KeyCode>();
            pressed = new HashSet<KeyCode>();
            mousePosition = Vector3.zero;
            Time.now = Time.unscaledNow = 0;
            Time.timeScale = 1;
            frame = building = 0;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>
        /// Loads a scene at once, as the engine does with the first one.
        /// </summary>
        public static void LoadScene(string name)
        {
            pendingScene = name;
            LoadPendingScene();
        }

        /// <summary>
        /// A prefab asset: not in the scene; each Instantiate runs build on a new root object.
        /// </summary>
        public static GameObject Prefab(string name, Action<GameObject> build) => new GameObject(name, build);

        /// <summary>
        /// Sets a serialized field by name, as the scene file does; "a.b" reaches into a struct.
        /// </summary>
        public static void Set(object target, string path, object value)
        {
            string[] parts = path.Split('.', 2);
            FieldInfo field = Field(target, parts[0]);
            if (parts.Length == 1)
            {
                field.SetValue(target, value);
                return;
            }
            object inner = field.GetValue(target);
            Set(inner, parts[1], value);
            field.SetValue(target, inner);
        }

        /// <summary>
        /// Reads a serialized field by name, as the inspector shows it.
        /// </summary>
        public static T Get<T>(object target, string name) => (T)Field(target, name).GetValue(target);

        /// <summary>
        /// The keys held from now on, the left mouse button as KeyCode.Mouse0; those not held
        /// before go down in the next frame.
        /// </summary>
        public static void Hold(params KeyCode[] keys)
        {
            pressed.UnionWith(keys.Where(key => !held.Contains(key)));
            held = new HashSet<KeyCode>(keys);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        private static void Frame()
        {
            frame++;
            // Each frame advances time by exactly 1/60 s times timeScale, unlike Unity, where
            // deltaTime follows the real time the last frame took.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledNow += 1.0 / 60;
            Time.now += 1.0 / 60 * Time.timeScale;

            foreach (MonoBehaviour script in Scripts().Where(s => !s.started && Running(s)))
            {
                script.started = true;
                Send(script, "Start");
            }
            // Physics steps once a frame by the frame's scaled deltaTime, and not at all while
            // time is stopped, unlike Unity, which steps at a fixed timestep zero or more times a
            // frame and sends FixedUpdate before each step; FixedUpdate is never sent here.
            if (Time.timeScale > 0) Physics2D.Step(Time.deltaTime);
            // Only Update is sent in the frame's script pass; Unity also sends LateUpdate once
            // every Update has run, which no script receives here.
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
                if (Running(script)) Send(script, "Update");
            RunRoutines();
            pressed.Clear();
            Sweep();
            if (pendingScene != null) LoadPendingScene();
        }

        internal static IEnumerable<GameObject> Active() => world.Where(g => g.activeInHierarchy).ToList();

        internal static List<T> ActiveComponents<T>() => Active().SelectMany(g => g.components).OfType<T>().ToList();

        private static List<MonoBehaviour> Scripts() => world.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        private static bool Running(MonoBehaviour script) => !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = null;
            Build(() =>
            {
                copy = new GameObject(original.name);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
                original.prefabBuilder(copy);
            });
            return copy;
        }

        /// <summary>
        /// Objects made by a builder wake once it returns, when their fields are set.
        /// </summary>
        private static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            while (toWake.Count > 0)
            {
                MonoBehaviour[] waking = toWake.ToArray();
                toWake.Clear();
                foreach (MonoBehaviour script in waking) Wake(script);
            }
        }

        internal static void Added(Component component)
        {
            InitSerialized(component);
            if (component is not MonoBehaviour script) return;
            if (building > 0) toWake.Add(script);
            else Wake(script);
        }

        private static void Wake(MonoBehaviour script)
        {
            if (script.awoken || script.destroyed) return;
            script.awoken = true;
            Send(script, "Awake");
        }

        /// <summary>
        /// Gives each serialized field that is null an empty one, as Unity's deserialization does.
        /// </summary>
        internal static void InitSerialized(object target)
        {
            for (Type type = target.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(Members))
                {
                    Type kind = field.FieldType;
                    if (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.IsInitOnly || !kind.IsDefined(typeof(SerializableAttribute), false) && !kind.IsGenericType) continue;
                    object value = field.GetValue(target);
                    if (kind.IsValueType && !kind.IsPrimitive && !kind.IsEnum)
                    {
                        InitSerialized(value);
                        field.SetValue(target, value);
                    }
                    else if (value == null && !kind.IsValueType && !kind.IsArray && !kind.IsAbstract)
                    {
                        if (kind == typeof(string)) value = "";
                        else if (kind.IsGenericType && kind.GetGenericTypeDefinition() != typeof(List<>) && !typeof(UnityEventBase).IsAssignableFrom(kind)) continue;
                        else InitSerialized(value = Activator.CreateInstance(kind, true));
                        field.SetValue(target, value);
                    }
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Advance(routine)) routines.Add(routine);
            return new Coroutine();
        }

        private static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext()) return false;
            routine.frame = frame;
            routine.since = routine.body.Current is WaitForSecondsRealtime ? Time.unscaledNow : Time.now;
            return true;
        }

        /// <summary>
        /// A coroutine waits at least one frame, then for its scaled or real seconds; it stops when its
        /// object is destroyed or inactive.
        /// </summary>
        private static void RunRoutines()
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                    continue;
                }
                bool ready = routine.frame < frame && routine.body.Current switch
                {
                    WaitForSeconds wait => Time.now >= routine.since + wait.seconds - 1e-6,
                    WaitForSecondsRealtime wait => Time.unscaledNow >= routine.since + wait.seconds - 1e-6,
                    _ => true,
                };
                if (ready && !Advance(routine)) routines.Remove(routine);
            }
        }

        private static void Sweep()
        {
            while (toDestroy.Count > 0)
            {
                GameObject[] going = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (GameObject gameObject in going) DestroyNow(gameObject);
            }
        }

        private static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.destroyed || gameObject.prefabBuilder != null) return;
            foreach (Transform child in gameObject.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().Where(s => s.awoken).ToArray()) Send(script, "OnDestroy");
            MarkDestroyed(gameObject);
            world.Remove(gameObject);
            gameObject.transform.parent?.children.Remove(gameObject.transform);
        }

        private static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components) component.destroyed = true;
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, then builds the scene.
        /// </summary>
        private static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject gameObject in world.Where(g => g.transform.parent == null && !g.kept).ToArray()) DestroyNow(gameObject);
            activeScene = name;
            Build(build);
            Sweep();
        }

        internal static void SendAll(GameObject gameObject, string message, params object[] args)
        {
            if (gameObject.destroyed) return;
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(script, message, args);
        }

        /// <summary>
        /// Calls a message method by name, private ones too, as Unity does.
        /// </summary>
        private static void Send(MonoBehaviour script, string message, params object[] args)
        {
            Type type = script.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType) method = t.GetMethod(message, Members);
                messages[(type, message)] = method;
            }
            // An exception thrown by a message method is rethrown with its own stack trace and
            // ends the frame, unlike Unity, which logs it and goes on with the other scripts.
            try { method?.Invoke(script, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        private static FieldInfo Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Members);
                if (field != null) return field;
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }
}
