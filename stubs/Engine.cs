// Stand-in for Unity's engine loop and services (Time, Input, Screen, Application, Debug, GUI, JsonUtility,
// WWW, SceneManager). Not Unity: the host (player/) registers the scenes, sets the input and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;

namespace UnityEngine
{
    // Calls the scripts as Unity does: Awake and OnEnable when an object becomes active, Start once before
    // its first Update, Update each frame, the coroutines of an IEnumerator Start, then OnGUI; each in the
    // order the behaviours were enabled.
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        static readonly List<MonoBehaviour> coroutineOwners = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        internal static string pendingScene;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Every object alive, inactive ones too.
        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

        // Runs one frame of deltaTime seconds, with these keys pressed down in it.
        public static void Frame(float deltaTime, params KeyCode[] keys)
        {
            LoadPendingScene();
            Time.deltaTime = deltaTime;
            keysDown.Clear();
            keysDown.UnionWith(keys);
            foreach (MonoBehaviour behaviour in behaviours.ToList().Where(Runs))
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    if (Call(behaviour, "Start") is IEnumerator routine && routine.MoveNext())
                    {
                        coroutines.Add(routine);
                        coroutineOwners.Add(behaviour);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToList().Where(b => b.started && Runs(b)))
            {
                Call(behaviour, "Update");
            }
            for (int i = coroutines.Count - 1; i >= 0; i--)
            {
                // Each coroutine steps once per frame after Update, whatever it yielded. Unity
                // honours the yield instruction instead, so a yielded WaitForSeconds there waits
                // its seconds.
                if (coroutineOwners[i].gameObject.destroyed || !coroutines[i].MoveNext())
                {
                    coroutines.RemoveAt(i);
                    coroutineOwners.RemoveAt(i);
                }
            }
            GUI.labels.Clear();
            foreach (MonoBehaviour behaviour in behaviours.ToList().Where(b => b.started && Runs(b)))
            {
                Call(behaviour, "OnGUI");
            }
            keysDown.Clear();
            Time.time += deltaTime;
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void LoadPendingScene()
        {
            if (pendingScene == null)
            {
                return;
            }
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject gameObject in objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToList())
            {
                Destroy(gameObject);
            }
            int first = behaviours.Count;
            loading = true;
            // A scene name that was never registered throws KeyNotFoundException here, where Unity
            // logs an error instead.
            scenes[name]();
            loading = false;
            Activated(behaviours.Skip(first).Where(b => b.gameObject.activeInHierarchy).ToList());
        }

        internal static void Added(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            if (behaviour.gameObject.activeInHierarchy)
            {
                Activated(new[] { behaviour });
            }
        }

        internal static void Activated(IEnumerable<MonoBehaviour> activated)
        {
            if (loading)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in activated.ToList())
            {
                // a behaviour runs after those enabled before it
                behaviours.Remove(behaviour);
                behaviours.Add(behaviour);
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.enabled)
                {
                    Call(behaviour, "OnEnable");
                }
            }
        }

        internal static void Destroy(GameObject gameObject)
        {
            foreach (GameObject destroyed in gameObject.Descendants().ToList())
            {
                destroyed.destroyed = true;
                objects.Remove(destroyed);
                behaviours.RemoveAll(b => b.gameObject == destroyed);
            }
            gameObject.transform.parent = null;
        }

        // Calls the script's own method of that name, public or private, as Unity does.
        static object Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            return method;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        // The accelerometer; the host sets it.
        public static Vector3 acceleration { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return EngineLoop.keysDown.Contains(key);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, unlike Unity, which gives the real screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        English = 10,
        Italian = 21,
        Spanish = 34,
        Unknown = 42
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BubbleLevel3D");

        // Where the game keeps its files; the host may point it elsewhere.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // This stub lets the host set the path, while Unity's persistentDataPath is read-only.
            set { dataPath = value; }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>
        /// This is always LinuxPlayer, unlike Unity, which gives the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Any culture other than these three gives Unknown, where Unity names many more
                // languages.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "es": return SystemLanguage.Spanish;
                    case "it": return SystemLanguage.Italian;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static event Action quitting;

        /// <summary>
        /// This only raises quitting, while Unity's Quit also ends the player.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }
    }

    public enum TextAnchor
    {
        UpperLeft = 0
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();

        // The labels drawn in the last frame.
        public static IEnumerable<string> Labels { get { return labels.ToList(); } }

        /// <summary>
        /// Position and style are ignored and nothing is drawn, unlike Unity; the text is only
        /// recorded for the host.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            labels.Add(text);
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    // Reads a local file path at once.
    public class WWW
    {
        /// <summary>
        /// The url is read as a plain file path at once, while Unity's WWW loads a URL over later
        /// frames, so isDone is not always true there.
        /// </summary>
        public WWW(string url)
        {
            bytes = File.ReadAllBytes(url);
        }

        public bool isDone { get { return true; } }
        public byte[] bytes { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is loaded in the next frame, before its scripts run; objects kept with DontDestroyOnLoad stay.
        public static void LoadScene(string sceneName)
        {
            EngineLoop.pendingScene = sceneName;
        }
    }
}
