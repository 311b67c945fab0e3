// Stand-in for the Unity engine (namespace UnityEngine), which can't be had here: a plain
// frame loop, scene, physics and animation with only the members that src/ and the host call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0.0f) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            float distance = Mathf.Sqrt(dx * dx + dy * dy + dz * dz);
            if (distance <= maxDistanceDelta || distance == 0.0f)
                return target;
            float part = maxDistanceDelta / distance;
            return new Vector3(current.x + dx * part, current.y + dy * part, current.z + dz * part);
        }
    }

    // rotation kept as its euler angles
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1.0f; }

        public static Color black { get { return new Color(0.0f, 0.0f, 0.0f); } }
        public static Color white { get { return new Color(1.0f, 1.0f, 1.0f); } }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180.0f / System.MathF.PI;
        public const float Deg2Rad = System.MathF.PI / 180.0f;

        public static float Abs(float f) { return System.MathF.Abs(f); }
        public static float Sqrt(float f) { return System.MathF.Sqrt(f); }
        public static float Atan2(float y, float x) { return System.MathF.Atan2(y, x); }
        public static float Cos(float f) { return System.MathF.Cos(f); }
        public static float Sin(float f) { return System.MathF.Sin(f); }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static float value { get { return (float)random.NextDouble(); } }

        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive) { return random.Next(minInclusive, maxExclusive); }
    }

    public static class Time
    {
        public static float timeScale = 1.0f;

        // every frame lasts 1/60 s of real time
        public static float deltaTime { get { return timeScale / 60.0f; } }
    }

    // the host sets the touch: button 0 held and its position on the screen
    public static class Input
    {
        public static bool mouseButton;
        public static Vector3 mousePosition;

        public static bool GetMouseButton(int button) { return mouseButton; }
    }

    public class Camera
    {
        public static Camera main = new Camera();

        // the screen maps to the world one to one
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Application
    {
        public static string persistentDataPath = ".";

        public static void OpenURL(string url) { System.Console.WriteLine("open URL " + url); }
    }

    public enum PlayMode { StopAll }

    public class Object
    {
        public string name;

        // copies the object with its components and children into the scene
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Copy();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.scene.Add(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj is Component component)
                component.gameObject.components.Remove(component);
            else
                Engine.scene.Remove((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        private GameObject() { }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public void SetActive(bool value) { activeSelf = value; }

        internal GameObject Copy()
        {
            var copy = new GameObject { name = name, tag = tag, activeSelf = activeSelf };
            foreach (var component in components)
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.children = new List<Transform>();
            foreach (var child in transform.children)
                child.gameObject.Copy().transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        internal Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
        public List<Transform> children = new List<Transform>();

        public void Rotate(float x, float y, float z)
        {
            var angles = rotation.eulerAngles;
            rotation = Quaternion.Euler(angles.x + x, angles.y + y, angles.z + z);
        }

        public Transform Find(string name) { return children.Find(child => child.gameObject.name == name); }

        public void SetParent(Transform parent)
        {
            Engine.scene.Remove(gameObject);
            parent.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Canvas : Behaviour { }

    // a 1-unit sprite: its bounds are the object's scale
    public class Renderer : Behaviour
    {
        public string sortingLayerName;
        public int sortingOrder;

        public Bounds bounds { get { return new Bounds { size = transform.localScale }; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer { }

    // no clips exist, so every clip plays for 0.5 s of game time
    public class Animation : Behaviour
    {
        private string clip;
        private float timeLeft;

        public bool isPlaying { get { return timeLeft > 0.0f; } }

        public bool Play(PlayMode mode) { return Play("", mode); }

        public bool Play(string animation, PlayMode mode = PlayMode.StopAll)
        {
            clip = animation;
            timeLeft = 0.5f;
            return true;
        }

        public bool IsPlaying(string name) { return isPlaying && clip == name; }

        public void Stop() { timeLeft = 0.0f; }

        internal void Advance() { timeLeft -= Time.deltaTime; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1.0f;

        // the default force mode: one fixed step of 0.02 s on a mass of 1
        public void AddForce(Vector2 force)
        {
            velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    // radius in world units
    public class CircleCollider2D : Collider2D
    {
        public float radius;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    // the engine's loop, which the host runs once a frame
    public static class Engine
    {
        // the root objects of the active scene
        public static readonly List<GameObject> scene = new List<GameObject>();

        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        // every object of the scene, children after their parent
        public static List<GameObject> Objects()
        {
            var all = new List<GameObject>();
            void Add(GameObject obj)
            {
                all.Add(obj);
                foreach (var child in obj.transform.children)
                    Add(child.gameObject);
            }
            scene.ForEach(Add);
            return all;
        }

        public static void Frame()
        {
            SceneManager.LoadPendingScene();
            var frameObjects = Objects().Where(obj => obj.activeSelf).ToList();
            var scripts = frameObjects.SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(script => script.enabled && !script.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in scripts.Where(script => script.enabled))
                Call(script, "Update");

            // objects made during this frame join from the next one; destroyed ones have left
            var live = Objects().Intersect(frameObjects).ToList();
            float deltaTime = Time.deltaTime;
            foreach (var body in live.Select(obj => obj.GetComponent<Rigidbody2D>()).Where(body => body != null))
            {
                body.velocity.y -= 9.81f * body.gravityScale * deltaTime;
                var position = body.transform.position;
                body.transform.position = new Vector3(position.x + body.velocity.x * deltaTime, position.y + body.velocity.y * deltaTime, position.z);
            }
            var colliders = live.Select(obj => obj.GetComponent<CircleCollider2D>()).Where(collider => collider != null && collider.enabled).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; ++i)
                for (int j = i + 1; j < colliders.Count; ++j)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)
                        continue;
                    float dx = a.transform.position.x - b.transform.position.x, dy = a.transform.position.y - b.transform.position.y;
                    if (Mathf.Sqrt(dx * dx + dy * dy) >= a.radius + b.radius)
                        continue;
                    touching.Add((a, b));
                    if (!contacts.Contains((a, b)))
                    {
                        Touch(a, b);
                        Touch(b, a);
                    }
                }
            contacts = touching;

            foreach (var animation in live.SelectMany(obj => obj.components.OfType<Animation>()))
                animation.Advance();
            SceneManager.LoadPendingScene();
        }

        private static void Touch(Collider2D collider, Collider2D other)
        {
            foreach (var script in collider.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (collider.isTrigger || other.isTrigger)
                    Call(script, "OnTriggerEnter2D", other);
                else
                    Call(script, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
            }
        }

        private static void Call(MonoBehaviour script, string method, params object[] arguments)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, arguments);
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
        // the host's builder of each scene
        public static readonly Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();

        private static Scene activeScene;
        private static string pendingScene;

        public static Scene GetActiveScene() { return activeScene; }

        public static void LoadScene(string sceneName) { pendingScene = sceneName; }

        // every object leaves, then the scene's builder makes the new ones
        internal static void LoadPendingScene()
        {
            if (pendingScene == null)
                return;
            activeScene.name = pendingScene;
            pendingScene = null;
            Engine.scene.Clear();
            if (builders.TryGetValue(activeScene.name, out var build))
                build();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1.0f;
    }

    public class Button : Behaviour { }
}
