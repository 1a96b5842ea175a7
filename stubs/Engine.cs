// A plain stand-in for the Unity engine: objects, behaviours, the frame, scenes, input, physics and
// saved keys, only as far as the game's scripts and the start call them. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class GameObject
    {
        // Every live object, in the order it was made.
        public static List<GameObject> all = new List<GameObject>();
        public string name, tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public Transform transform = new Transform();
        public List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        // A live object of that name, active or not.
        public static GameObject Find(string name) => all.Find(o => o.name == name);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component
    {
        public GameObject gameObject;
        public bool enabled = true;
        // 0 before Awake, 1 before Start, 2 started.
        internal int stage;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf, transform = original.transform.Copy() };
            foreach (Component component in original.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.stage = 0;
                copy.components.Add(clone);
            }
            return copy;
        }

        public static void Destroy(GameObject target) => GameObject.all.Remove(target);

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform
    {
        public Vector3 position, localScale = Vector3.one;
        public Quaternion rotation;

        // Nothing is parented, so the local position is the position.
        public Vector3 localPosition { get => position; set => position = value; }

        public void Translate(Vector3 translation) => position += translation;

        internal Transform Copy() => (Transform)MemberwiseClone();
    }

    // A box of size centred on its object and scaled with it.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Vector2 Half => new Vector2(size.x * transform.localScale.x / 2, size.y * transform.localScale.y / 2);

        // Whether a circle, or with radius 0 a box of those half sizes, at point touches this box.
        internal bool Touches(Vector2 point, Vector2 half, float radius)
        {
            float dx = Math.Max(Math.Abs(point.x - transform.position.x) - Half.x - half.x, 0);
            float dy = Math.Max(Math.Abs(point.y - transform.position.y) - Half.y - half.y, 0);
            return dx * dx + dy * dy <= radius * radius;
        }

        public static implicit operator bool(Collider2D collider) => collider != null;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask)
        {
            return Engine.Active<Collider2D>().FirstOrDefault(c => (layerMask.value >> c.gameObject.layer & 1) == 1 && c.Touches(point, Vector2.zero, radius));
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class TrailRenderer : Component
    {
    }

    public class AudioSource : Component
    {
        // There is no speaker.
        public void Play() => Console.WriteLine(gameObject.name + " plays");
    }

    public static class Time
    {
        public static float deltaTime, timeScale = 1;
    }

    // The start sets these: a touch lasts the one frame in which it begins.
    public static class Input
    {
        public static int touchCount;
        public static Vector3 acceleration;

        public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Began };
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public enum TouchPhase
    {
        Began
    }

    public static class Application
    {
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }

    // Keys live in memory, are read from a file in the working directory on first use and are
    // written back by Save.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> keys;

        static Dictionary<string, int> Keys => keys ??= File.Exists(FileName) ? File.ReadLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

        public static bool HasKey(string key) => Keys.ContainsKey(key);

        public static int GetInt(string key) => Keys.GetValueOrDefault(key);

        public static void SetInt(string key, int value) => Keys[key] = value;

        public static void DeleteAll() => Keys.Clear();

        public static void Save() => File.WriteAllLines(FileName, Keys.Select(p => p.Key + "=" + p.Value));
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone, allowSceneActivation = true;
        internal int scene;
    }

    // The host's loop: the start calls Frame once for each frame of 1/60 s.
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Frame()
        {
            Time.deltaTime = Time.timeScale / 60;
            SceneManagement.SceneManager.Advance();
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.stage == 0))
            {
                behaviour.stage = 1;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.stage == 1))
            {
                behaviour.stage = 2;
                Call(behaviour, "Start");
            }
            Triggers();
            // Coroutines started from here on take their next step in the next frame.
            Routine[] due = routines.ToArray();
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.enabled && b.stage == 2))
            {
                Call(behaviour, "Update");
            }
            foreach (Routine routine in due)
            {
                if (!GameObject.all.Contains(routine.owner.gameObject) || (routine.wait -= Time.deltaTime) <= 0 && !Step(routine))
                {
                    routines.Remove(routine);
                }
            }
        }

        internal static List<T> Active<T>() => GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToList();

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            if (Step(routine))
            {
                routines.Add(routine);
            }
        }

        static bool Step(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                return false;
            }
            routine.wait = routine.steps.Current is WaitForSeconds delay ? delay.seconds : 0;
            return true;
        }

        // A trigger that begins to overlap another collider tells its own object's behaviours.
        static void Triggers()
        {
            List<Collider2D> colliders = Active<Collider2D>();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider2D other in colliders.Where(c => c != trigger && trigger.Touches(c.transform.position, c.Half, 0)))
                {
                    if (now.Add((trigger, other)) && !touching.Contains((trigger, other)))
                    {
                        foreach (MonoBehaviour behaviour in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                        {
                            Call(behaviour, "OnTriggerEnter2D", other);
                        }
                    }
                }
            }
            touching = now;
        }

        // Calls a behaviour's method by name, private or public, while its object is live and active.
        static void Call(MonoBehaviour behaviour, string method, params object[] arguments)
        {
            if (behaviour.gameObject.activeSelf && GameObject.all.Contains(behaviour.gameObject))
            {
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scenes' builders in build order, registered by the start.
        public static Action[] scenes;
        static int active;
        static AsyncOperation pending;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => pending = new AsyncOperation { scene = sceneBuildIndex };

        // At the start of a frame: a load waits at 0.9 until it may activate, then replaces every
        // object that is not kept with the scene's own.
        internal static void Advance()
        {
            AsyncOperation load = pending;
            if (load == null)
            {
                return;
            }
            load.progress = 0.9f;
            if (load.allowSceneActivation)
            {
                pending = null;
                GameObject.all.RemoveAll(o => !o.kept);
                active = load.scene;
                scenes[active]();
                load.isDone = true;
            }
        }
    }

    public struct Scene
    {
        public int buildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public UnityEngine.Color color = new UnityEngine.Color(1, 1, 1, 1);
    }
}
