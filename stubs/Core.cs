// Stand-in for the Unity engine's core (UnityEngine), not the real one: objects, components,
// scripts, time, input, camera, sprites and layers, with nothing drawn. StandIn.Host runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed;
            bool bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Host.Instantiate(original, position, rotation);

        /// <summary>
        /// The object goes at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only GameObjects are queued, so destroying a component or any other object does
            // nothing in this stub, unlike Unity, which removes a destroyed component from its
            // GameObject.
            if (obj is GameObject gameObject) Host.toDestroy.Add(gameObject);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            while (gameObject.transform.parent != null) gameObject = gameObject.transform.parent.gameObject;
            gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object => Host.ActiveComponents<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Action<GameObject> prefabBuilder;
        internal bool kept;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }

        public GameObject(string name) : this(name, null)
        {
            Host.world.Add(this);
        }

        /// <summary>
        /// A prefab asset: never in the scene, it builds its copies.
        /// </summary>
        internal GameObject(string name, Action<GameObject> prefabBuilder)
        {
            this.name = name;
            this.prefabBuilder = prefabBuilder;
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        /// <summary>
        /// This only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Host.Added(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Active().Where(g => g.tag == tag).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => Host.Active().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    /// <summary>
    /// A child's position follows its parent's position, rotation and localScale; each rotation is
    /// the transform's own.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(localPosition, parentTransform.localScale);
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parentTransform.localScale;
                localPosition = Vector3.Scale(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), new Vector3(1 / scale.x, 1 / scale.y, 1 / scale.z));
            }
        }

        public Transform parent => parentTransform;
        public int childCount => children.Count;

        public bool IsChildOf(Transform parent) => this == parent || parentTransform != null && parentTransform.IsChildOf(parent);

        /// <summary>
        /// Keeps the world position, as Unity does by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        /// <summary>
        /// The children, as they are when the loop starts.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            // Only the z angle is used and the result keeps x and y at zero, unlike Unity, which
            // rotates about all three axes.
            rotation = Quaternion.Euler(0, 0, rotation.eulerAngles.z + zAngle);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            T asset = new T { name = typeof(T).Name };
            Host.InitSerialized(asset);
            return asset;
        }
    }

    public sealed class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Time
    {
        internal static double now;
        internal static double unscaledNow;

        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { None, Space, BackQuote, Escape, W, A, S, D, Mouse0 }

    /// <summary>
    /// Reads what StandIn.Host says is held and where the mouse is.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition => Host.mousePosition;

        public static bool GetKey(KeyCode key) => Host.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.pressed.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

        /// <summary>
        /// An axis name that is not listed gives 0 in this stub, unlike Unity, which throws for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => Axis(KeyCode.D, KeyCode.A),
            "Vertical" => Axis(KeyCode.W, KeyCode.S),
            _ => 0,
        };

        private static float Axis(KeyCode positive, KeyCode negative) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    /// <summary>
    /// An orthographic camera over a fixed screen of ScreenWidth by ScreenHeight pixels.
    /// </summary>
    public class Camera : Behaviour
    {
        public const float ScreenWidth = 1920;
        public const float ScreenHeight = 1080;

        // Half the view's height in world units
        private const float OrthographicSize = 5;
        private const float UnitsPerPixel = OrthographicSize * 2 / ScreenHeight;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// The camera's rotation is ignored and its view size is fixed, unlike Unity, which uses
        /// the camera's rotation and its orthographicSize; position.z is added to the camera's z as
        /// it stands.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - ScreenWidth / 2) * UnitsPerPixel, centre.y + (position.y - ScreenHeight / 2) * UnitsPerPixel, centre.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3((position.x - centre.x) / UnitsPerPixel + ScreenWidth / 2, (position.y - centre.y) / UnitsPerPixel + ScreenHeight / 2, position.z - centre.z);
        }
    }

    /// <summary>
    /// A named blank placeholder for a sprite.
    /// </summary>
    public class Sprite : Object { }

    public class Renderer : Component
    {
        /// <summary>
        /// True while the object lies within the main camera's view.
        /// </summary>
        public bool isVisible
        {
            // Only the transform's position point is tested against the main camera's screen,
            // unlike Unity, which tests the renderer's bounds against every camera, the scene view
            // included.
            get
            {
                Camera camera = Camera.main;
                if (camera == null) return false;
                Vector3 screen = camera.WorldToScreenPoint(transform.position);
                return screen.x >= 0 && screen.x <= Camera.ScreenWidth && screen.y >= 0 && screen.y <= Camera.ScreenHeight;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    /// <summary>
    /// Default is layer 0; the project's own layers take fixed numbers from 6 up.
    /// </summary>
    public struct LayerMask
    {
        private static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", "Walls", "Entity", "Dashing", "Projectile" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(layerNames, layerName);

        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
    }
}
