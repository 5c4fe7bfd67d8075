// Stand-in for the Unity engine: only the members that the game's scripts call, each doing its
// work in memory, and a player loop (PlayerLoop.Run) that drives them in fixed frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Destroy takes effect at once here and casts to GameObject, so passing a component
        /// throws; Unity removes just that component, and only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).Kill();

        public static void DestroyImmediate(Object obj) => Destroy(obj);

        public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool Kept => kept || transform.parent != null && transform.parent.gameObject.Kept;

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is called here, whereas Unity calls them when the state
        /// changes.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake runs here even when the object is inactive, while Unity waits until the object
            // becomes active; OnEnable is never called.
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            component.Call("Awake");
            return component;
        }

        // Calls the method of that name, public or not, on each component that has it.
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component handles does nothing here; Unity by default logs an
            // error that the message has no receiver.
            foreach (var component in components.ToList())
                component.Call(methodName, value);
        }

        internal void Kill()
        {
            destroyed = true;
            all.Remove(this);
            components.ForEach(c => c.destroyed = true);
            transform.children.ForEach(c => c.gameObject.Kill());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal object Call(string method, object value = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        // Runs the routine at once up to its first yield; the player loop resumes it.
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(this, routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Call(methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        public Vector3 position
        {
            // Parent rotation and scale are ignored here: the world position is the sum of local
            // positions, while Unity also applies the parents' scale and rotation.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// The local position stays as it was here, so the world position moves; Unity's SetParent
        /// keeps the world position by default.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public static class Resources
    {
        // Loads from the Resources folder beside the program; null when the file is not there.
        public static T Load<T>(string path) where T : Object, new() =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = Path.GetFileName(path) } : null;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in memory only, while Unity saves PlayerPrefs between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) ? (int)v : 0;

        public static void SetInt(string key, int value) => prefs[key] = value;

        public static string GetString(string key) => prefs.TryGetValue(key, out var v) ? (string)v : "";

        public static void SetString(string key, string value) => prefs[key] = value;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: " + name);
        }

        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Random
    {
        internal static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Screen
    {
        public static ScreenOrientation orientation;
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SerializeField : Attribute { }

    public static class PlayerLoop
    {
        public const double frame = 0.02;
        internal static double time;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        // Each running tween; it answers false once it is over.
        internal static readonly List<Func<bool>> tweens = new List<Func<bool>>();

        // Runs the game for that many seconds: Start, Update, due coroutines, then tweens, each frame.
        public static void Run(double seconds)
        {
            for (long n = (long)Math.Round(seconds / frame); n > 0; n--)
            {
                time += frame * Time.timeScale;
                foreach (var b in Live())
                    if (!b.started && !b.destroyed)
                    {
                        b.started = true;
                        if (b.Call("Start") is IEnumerator routine)
                            b.StartCoroutine(routine);
                    }
                foreach (var b in Live())
                    if (b.started && !b.destroyed)
                        b.Call("Update");
                foreach (var r in routines.Where(r => r.due <= time + 1e-6).ToList())
                {
                    routines.Remove(r);
                    Resume(r.owner, r.routine);
                }
                tweens.RemoveAll(t => !t());
            }
        }

        static List<MonoBehaviour> Live() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.destroyed && owner.gameObject.activeInHierarchy && routine.MoveNext())
                routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // A fresh start, for tests: no objects, prefs, coroutines or tweens, and the clock at 0.
        internal static void Reset()
        {
            GameObject.all.ToList().ForEach(g => g.Kill());
            PlayerPrefs.prefs.Clear();
            routines.Clear();
            tweens.Clear();
            time = 0;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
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
        static Scene active;
        // Stands for the scene files: builds the objects of the named scene.
        public static Action<string> build;

        public static Scene GetActiveScene() => active;

        // The named scene becomes the active one; every object not kept by DontDestroyOnLoad goes.
        public static void LoadScene(string sceneName)
        {
            // Loading happens at once here, with the old objects going before the new ones are
            // built; Unity's LoadScene finishes on the next frame.
            GameObject.all.Where(g => !g.Kept).ToList().ForEach(g => g.Kill());
            active.name = sceneName;
            build?.Invoke(sceneName);
        }

        /// <summary>
        /// This is synchronous and returns nothing, while Unity loads over several frames and
        /// returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);
    }
}
