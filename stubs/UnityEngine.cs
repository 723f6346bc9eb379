// A stand-in for the Unity engine, its scene manager and its Input System: the members the scripts call, and what
// the example needs to run frames. No rendering: SpriteRenderer and Camera only hold their colours.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class SerializeField : System.Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -1 * b;
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(d * a.x, d * a.y, d * a.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + Mathf.Clamp(t, 0, 1) * (b - a);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    // Holds a turn about z alone: every rotation in the game is about z.
    public struct Quaternion
    {
        internal float angle;
        /// <summary>
        /// Euler keeps only the z angle and drops x and y, unlike Unity, which combines all three
        /// axes.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z };
        public static Quaternion AngleAxis(float angle, Vector3 axis) => Euler(0, 0, angle * axis.z);
        public static Quaternion operator *(Quaternion a, Quaternion b) => Euler(0, 0, a.angle + b.angle);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float turn = q.angle / Mathf.Rad2Deg, cos = System.MathF.Cos(turn), sin = System.MathF.Sin(turn);
            return new Vector3(cos * v.x - sin * v.y, sin * v.x + cos * v.y, v.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        public static float Atan2(float y, float x) => System.MathF.Atan2(y, x);
        public static float Sqrt(float f) => System.MathF.Sqrt(f);
        public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// The step is a fixed 0.02 seconds a frame, unlike Unity, where deltaTime is measured each
        /// frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float timeSinceLevelLoad;
    }

    public static class Application
    {
        internal static bool quit;
        public static void Quit() => quit = true;
    }

    public class Object
    {
        internal bool gone => (this as GameObject ?? ((Component)this).gameObject).destroyed;
        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.gone) && (b is null || b.gone);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static void Destroy(GameObject obj) => obj.doomed = true;
        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name);
            copy.transform.SetPositionAndRotation(position, rotation);
            foreach (var component in original.components)
            {
                // Each component is copied field by field, so a script that had already started
                // stays started and gets no Awake or Start, unlike Unity, which calls Awake on the
                // scripts of an instantiated active object.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name, tag;
        public Transform transform;
        internal readonly List<Component> components = new();
        internal bool doomed, destroyed, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.live.Add(this);
        }

        /// <summary>
        /// The transform is not kept in the component list, so GetComponent&lt;Transform&gt;()
        /// gives null here, unlike Unity, which returns the transform.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.live.Find(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.live.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 up => rotation * Vector3.up;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) => (this.position, this.rotation) = (position, rotation);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        // A screen point is taken as the offset from the camera's centre, in world units.
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
    }

    public class CircleCollider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public class Collision2D { }

    public struct RaycastHit2D
    {
        public CircleCollider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        // The nearest enabled circle collider ahead along the ray within the distance.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector3 along = direction;
            var hit = new RaycastHit2D();
            foreach (var circle in Engine.All<CircleCollider2D>().Where(c => c.enabled))
            {
                Vector3 toCentre = circle.transform.position - origin;
                float middle = (toCentre.x * along.x + toCentre.y * along.y) / along.magnitude;
                float enter = middle - Mathf.Sqrt(circle.radius * circle.radius + middle * middle - toCentre.x * toCentre.x - toCentre.y * toCentre.y);
                if (enter >= 0 && enter <= distance)
                {
                    distance = enter;
                    hit.collider = circle;
                }
            }
            return hit;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs to the first yield now, then one step a frame until it ends or its owner is destroyed.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.routines.Add((this, routine));
            }
        }

        // Calls the script's message, found by name as Unity finds it.
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    // Runs the frames.
    internal static class Engine
    {
        internal static readonly List<GameObject> live = new();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new();
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new();

        internal static IEnumerable<T> All<T>() => live.SelectMany(g => g.components.OfType<T>());

        internal static void Frame()
        {
            Time.timeSinceLevelLoad += Time.deltaTime;
            var scripts = All<MonoBehaviour>().ToList();
            var fresh = scripts.FindAll(s => !s.started);
            fresh.ForEach(s => s.started = true);
            fresh.ForEach(s => s.Send("Awake"));
            fresh.ForEach(s => s.Send("Start"));
            var due = routines.ToList();
            scripts.ForEach(s => s.Send("Update"));
            foreach (var r in due)
            {
                if (r.owner == null || !r.routine.MoveNext())
                {
                    routines.Remove(r);
                }
            }
            scripts.ForEach(s => s.Send("LateUpdate"));

            // Any two enabled circles that begin to overlap get OnCollisionEnter2D with an empty
            // Collision2D and no Rigidbody2D, unlike Unity, which needs a Rigidbody2D on one of
            // them and fills in the contact details.
            var colliders = All<CircleCollider2D>().Where(c => c.enabled).ToList();
            var pairs = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Select(b => (a, b)))
                .Where(p => (p.a.transform.position - p.b.transform.position).magnitude < p.a.radius + p.b.radius).ToHashSet();
            foreach (var (a, b) in pairs.Except(touching))
            {
                foreach (var s in a.gameObject.components.Concat(b.gameObject.components).OfType<MonoBehaviour>())
                {
                    s.Send("OnCollisionEnter2D", new Collision2D());
                }
            }
            touching = pairs;

            live.ForEach(g => g.destroyed = g.doomed || SceneManager.next != null && !g.kept);
            live.RemoveAll(g => g.destroyed);
            if (SceneManager.next != null)
            {
                SceneManager.Load();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string next;
        internal static System.Action<string> build;
        static Scene active;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string name) => next = name;

        internal static void Load()
        {
            active.name = next;
            next = null;
            Time.timeSinceLevelLoad = 0;
            build(active.name);
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        bool enabled;
        internal object value;
        public void Enable() => enabled = true;
        public T ReadValue<T>() where T : struct => enabled && value is T held ? held : default;
    }

    public class Mouse
    {
        public static Mouse current = new();
        public Vector2Control position = new();
    }

    public class Vector2Control
    {
        internal Vector2 value;
        public Vector2 ReadValue() => value;
    }
}
