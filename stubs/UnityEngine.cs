// Stand-in for the Unity engine: not Unity, but a plain host in which the game's MonoBehaviours run,
// with only the members that the scripts call. Nothing is rendered and physics is not simulated:
// the host's code (Host below) steps frames, feeds input and delivers collisions with SendMessage.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Copies only this object and its own components, memberwise, at the root with the
        /// original's localPosition; Unity's Instantiate also copies every child.
        /// </summary>
        public static GameObject Instantiate(GameObject original) => original.Clone();

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;

        /// <summary>
        /// Inactive objects are searched too here; Unity's FindObjectOfType skips them by default.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Component =>
            GameObject.all.Select(go => go.GetComponent<T>()).FirstOrDefault(c => c is not null);

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params System.Type[] components)
        {
            this.name = name;
            all.Add(this);
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (System.Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        /// <summary>
        /// Only flips the flag: no OnEnable or OnDisable runs, unlike in Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        /// <summary>
        /// Inactive children are searched too here; Unity skips them unless includeInactive is
        /// passed.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            for (int i = 0; found is null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public Component AddComponent(System.Type type) => Attach((Component)System.Activator.CreateInstance(type));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public static GameObject FindGameObjectWithTag(string tag) => all.Find(go => go.tag == tag && go.activeInHierarchy);

        /// <summary>
        /// With no receiving method nothing happens here; Unity logs an error by default.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                behaviour.Call(methodName, value);
            }
        }

        // Awake runs as the component is added.
        Component Attach(Component component)
        {
            component.gameObject = this;
            // Awake runs here even on an inactive object; Unity waits until the object is first
            // activated.
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name + "(Clone)") { tag = tag, active = active };
            copy.transform.localPosition = transform.localPosition;
            foreach (Component component in components.Where(c => c is not Transform))
            {
                Component clone = component.Copy();
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.Attach(clone);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Host.Start(this, routine);

        public void StopCoroutine(IEnumerator routine) => Host.Stop(this, routine);

        public void StopAllCoroutines() => Host.Stop(this);

        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));

        // Calls a message method (Start, Update, OnCollisionEnter...) the way Unity does: by name,
        // public or not, and only where the script has one.
        internal void Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : args);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        public Quaternion rotation;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Setting the parent keeps localPosition, so the world position shifts with the
                // new parent; Unity's parent setter keeps the world position instead.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        // Positions add up along the parents; rotation and scale are not applied.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> flags = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => flags[name] = value;

        public bool GetBool(string name) => flags.TryGetValue(name, out bool value) && value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    /// <summary>
    /// Not abstract here, so a bare Collider can be added; in Unity, Collider is abstract and only
    /// subclasses such as BoxCollider can be added.
    /// </summary>
    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class AudioClip : Object { }

    // Nothing is heard: a source only keeps whether it plays.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : System.Attribute
    {
        /// <summary>
        /// The type is ignored: adding a script with this attribute adds nothing here, while Unity
        /// adds the named component.
        /// </summary>
        public RequireComponent(System.Type type) { }
    }

    public enum KeyCode { Escape = 27 }

    // One frame's input, set by the host before it steps that frame.
    public static class Input
    {
        internal static KeyCode? key;
        internal static bool mouseDown, mouseUp;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode code) => key == code;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static string persistentDataPath => Directory.CreateDirectory(System.Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "cube-puzzle")).FullName;

        public static string dataPath => Path.TrimEndingDirectorySeparator(System.AppContext.BaseDirectory);

        /// <summary>
        /// OpenURL and Quit only log here; Unity opens the link and ends the player.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit() => Debug.Log("Application.Quit");
    }

    public static class ScreenCapture
    {
        // Nothing is rendered: the screenshot is a blank 1x1 placeholder PNG.
        public static void CaptureScreenshot(string filename, int superSize = 1) =>
            File.WriteAllBytes(filename, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// A seeded System.Random repeats its sequence, but not the one Unity's generator gives for
        /// that seed.
        /// </summary>
        public static void InitState(int seed) => random = new System.Random(seed);

        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>
    /// What Unity's player loop and build settings do for a game, offered to the host's code: the
    /// build list, one frame's input and the stepping of frames.
    /// </summary>
    public static class Host
    {
        public static string[] scenes;

        internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<Routine> routines = new List<Routine>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int wakeFrame;
            public float wakeTime;
            public bool done;
        }

        public static void Key(KeyCode key) => Input.key = key;

        public static void Mouse(bool down, Vector3 position)
        {
            Input.mousePosition = position;
            Input.mouseDown = down;
            Input.mouseUp = !down;
        }

        /// <summary>Steps frames until the given game time has passed.</summary>
        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end;)
            {
                Frame();
            }
        }

        /// <summary>One frame of 1/60 s: Start, Update, due invokes and coroutines, LateUpdate, then a pending scene load.</summary>
        public static void Frame()
        {
            frame++;
            Time.deltaTime = 1f / 60;
            Time.time += Time.deltaTime;

            MonoBehaviour[] behaviours = GameObject.all.SelectMany(go => go.GetComponents<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => Live(b) && !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            Each(behaviours, "Update");

            foreach (var due in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(due);
                if (!due.owner.destroyed)
                {
                    due.owner.Call(due.method);
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.done && !routine.owner.destroyed && frame >= routine.wakeFrame && Time.time >= routine.wakeTime)
                {
                    Resume(routine);
                }
            }
            routines.RemoveAll(r => r.done || r.owner.destroyed);

            Each(behaviours, "LateUpdate");

            Input.key = null;
            Input.mouseDown = Input.mouseUp = false;
            SceneManager.EndOfFrame();
        }

        static bool Live(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static void Each(MonoBehaviour[] behaviours, string method)
        {
            foreach (MonoBehaviour behaviour in behaviours.Where(b => Live(b) && b.started))
            {
                behaviour.Call(method);
            }
        }

        // A coroutine runs to its first yield at once; null or 0 waits a frame, WaitForSeconds game time.
        internal static void Start(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Resume(routine);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator body = null) =>
            routines.FindAll(r => r.owner == owner && (body == null || r.body == body)).ForEach(r => r.done = true);

        static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routine.done = true;
                return;
            }
            routine.wakeFrame = frame + 1;
            routine.wakeTime = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        // A scene load destroys every object but those kept by DontDestroyOnLoad.
        internal static void Unload()
        {
            // Objects are only marked destroyed; no OnDisable or OnDestroy runs here, unlike
            // Unity's unload.
            GameObject.all.RemoveAll(go =>
            {
                Transform root = go.transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                if (root.gameObject.keep)
                {
                    return false;
                }
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
                return true;
            });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static Scene active;
        static Scene? pending;

        /// <summary>Raised once a scene has loaded: the host builds its objects here.</summary>
        public static event System.Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        // As in Unity, the scene switches at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => pending = new Scene { name = Host.scenes[sceneBuildIndex], buildIndex = sceneBuildIndex };

        /// <summary>
        /// An unknown name gives index -1 and throws here; Unity logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(System.Array.IndexOf(Host.scenes, sceneName));

        public static void LoadSceneAsync(int sceneBuildIndex) => LoadScene(sceneBuildIndex);

        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);

        internal static void EndOfFrame()
        {
            if (pending is Scene next)
            {
                pending = null;
                Host.Unload();
                active = next;
                sceneLoaded?.Invoke(next, LoadSceneMode.Single);
            }
        }
    }
}
