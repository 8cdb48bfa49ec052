// Stand-in for the Unity engine (not rebuilt): time, input, coroutine waits, saves, the app, the
// camera, animators, renderers, sound, screenshots and the phone's Java bridge.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
    public static class Time {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float time => (float)now;
    }

    public enum KeyCode { None, Escape, F1, F2 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public TouchPhase phase;
        public int fingerId;
    }

    public static class Input {
        internal static bool mouseDown, mouseUp;
        internal static KeyCode? key;
        internal static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => touches.Count;
        /// <summary>
        /// Only button 0 is ever reported down or up here; Unity reports the other mouse buttons as
        /// well.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        /// <summary>As Unity, an index past touchCount throws.</summary>
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode k) => key == k;
    }

    public static class Screen {
        /// <summary>
        /// The screen is fixed at 720 by 1280 in this stub; Unity reports the real screen or window
        /// size.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Coroutine {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal int frame;
        internal double due;
        internal bool done;
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitUntil : YieldInstruction {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class AsyncOperation : YieldInstruction {
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Application {
        public static bool isEditor => false;
        public static string persistentDataPath { get; internal set; }
        /// <summary>OnApplicationQuit to every behaviour, the saves written, and the run ends.</summary>
        public static void Quit() {
            if (EngineHost.HasQuit) return;
            EngineHost.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            EngineHost.HasQuit = true;
        }
    }

    /// <summary>Kept in a file under persistentDataPath: read at start, written at Save and at quit.</summary>
    public static class PlayerPrefs {
        class Store {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store = new Store();
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Load() {
            store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(store));

        static void Remove(string key) { store.Ints.Remove(key); store.Floats.Remove(key); store.Strings.Remove(key); }
        public static bool HasKey(string key) => store.Ints.ContainsKey(key) || store.Floats.ContainsKey(key) || store.Strings.ContainsKey(key);
        public static int GetInt(string key) => store.Ints.TryGetValue(key, out int v) ? v : 0;
        public static float GetFloat(string key) => store.Floats.TryGetValue(key, out float v) ? v : 0;
        public static string GetString(string key) => store.Strings.TryGetValue(key, out string v) ? v : "";
        public static void SetInt(string key, int value) { Remove(key); store.Ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); store.Floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); store.Strings[key] = value; }
    }

    /// <summary>No renderer is rebuilt: writes a blank 1x1 PNG under persistentDataPath.</summary>
    public static class ScreenCapture {
        static readonly byte[] blankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGAAAAAFAAFSjb9GAAAAAElFTkSuQmCC");
        public static void CaptureScreenshot(string filename, int superSize) =>
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), blankPng);
    }

    public class Camera : Behaviour {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public static Camera main => EngineHost.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        /// <summary>An orthographic camera over the portrait screen.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            // The orthographic field is never read, so the mapping is always orthographic; Unity
            // projects by perspective when that field is false.
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public class Sprite : Object {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public struct AnimatorStateInfo {
        public float normalizedTime;
    }

    /// <summary>Keeps the parameters; the current state's time runs in one-second clips and starts
    /// again when a bool, int or trigger parameter changes.</summary>
    public class Animator : Behaviour {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal float stateTime;
        /// <summary>The host's view of the parameters set so far.</summary>
        public IReadOnlyDictionary<string, object> Values => values;

        void Set(string name, object value, bool restarts) {
            if (restarts && !Equals(values.TryGetValue(name, out object old) ? old : null, value)) stateTime = 0;
            values[name] = value;
        }
        public void SetFloat(string name, float value) => Set(name, value, false);
        public void SetInteger(string name, int value) => Set(name, value, true);
        public void SetBool(string name, bool value) => Set(name, value, true);
        /// <summary>
        /// A trigger stays true among the parameters here, where Unity resets it once a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) { values[name] = true; stateTime = 0; }
        /// <summary>
        /// The layer argument is ignored; Unity keeps a separate state for each layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = stateTime };
    }

    /// <summary>No sound is made.</summary>
    public class AudioSource : Behaviour {
        bool playing;
        /// <summary>
        /// After Play, isPlaying stays true until Stop whenever the source is enabled; in Unity it
        /// goes false when a non-looping clip ends.
        /// </summary>
        public bool isPlaying => playing && enabled;
        public void Play() { if (enabled && gameObject.activeInHierarchy) playing = true; }
        public void Stop() => playing = false;
    }

    /// <summary>
    /// A plain stand-in for the phone's Java side: it keeps the calls made on it; startActivity
    /// prints the intent, and the app loses focus while the share sheet is open, two seconds.
    /// </summary>
    public class AndroidJavaObject {
        readonly string className;
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        object action, type, payload;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        /// <summary>
        /// Any field but currentActivity gives its own name back, cast to T, where Unity reads the
        /// value of the Java static field.
        /// </summary>
        public T GetStatic<T>(string field) => (T)(field == "currentActivity" ? new AndroidJavaObject("Activity") : (object)field);
        /// <summary>
        /// Whatever the method, the result is a new object of the same class that holds the method
        /// name and the first argument; Unity calls the Java method.
        /// </summary>
        public T CallStatic<T>(string method, params object[] args) =>
            (T)(object)new AndroidJavaObject(className) { action = method, payload = args[0] };
        public T Call<T>(string method, params object[] args) {
            if (method == "setAction") action = args[0];
            if (method == "setType") type = args[0];
            if (method == "putExtra") extras[(string)args[0]] = args[1];
            return (T)(object)this;
        }
        public void Call(string method, params object[] args) {
            if (method != "startActivity") return;
            var chooser = (AndroidJavaObject)args[0];
            var intent = (AndroidJavaObject)chooser.payload;
            Debug.Log("[phone] " + chooser.action + ": action " + intent.action + ", type " + intent.type + ", " +
                string.Join(", ", intent.extras.Select(e => e.Key + " " + e.Value)));
            EngineHost.Broadcast("OnApplicationFocus", false);
            EngineHost.focusBackFrame = EngineHost.frame + 120;
        }
        public override string ToString() => payload?.ToString() ?? className;
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
