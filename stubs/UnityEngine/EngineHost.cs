// Stand-in for the Unity engine (not rebuilt): the host's side, which Unity does not expose.
// It keeps the objects, runs frames in Unity's order, sends the messages by reflection, clones
// prefabs as Unity's serializer does, and loads the scenes that the host builds in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {
    public static class EngineHost {
        public const float FrameStep = 1f / 60f;
        internal const int PrefabScene = -1, DontDestroyScene = -2;
        internal static int LoadedScene;
        internal static bool loading;
        internal static int frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static Action<int> builder;
        internal static int pendingLoad = -1, asyncScene;
        internal static AsyncOperation pendingAsync;
        internal static int focusBackFrame = -1;
        static bool nextDown, nextUp, nextTouch, pressTouch;
        static Vector3 nextPos;
        static GameObject nextTarget, pressTarget;
        static KeyCode? nextKey;
        internal static GameObject pointerTarget;

        public static bool HasQuit { get; internal set; }

        /// <summary>A fresh engine with its saves in the folder; then loads scene 0 with the builder.</summary>
        public static void Start(string persistentDataPath, Action<int> sceneBuilder) {
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            Physics2D.contacts.Clear();
            frame = 0; Time.now = 0; Time.timeScale = 1; HasQuit = false;
            pendingLoad = focusBackFrame = -1; pendingAsync = null; pressTarget = null; nextKey = null;
            Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Load();
            builder = sceneBuilder;
            LoadNow(0);
        }

        /// <summary>Turns a root object built by the host into a prefab: no scene, no messages.</summary>
        public static void MakePrefab(GameObject root) => root.sceneIndex = PrefabScene;

        /// <summary>A mouse press (and a touch) for the next frame, on a UI object or not.</summary>
        public static void Press(Vector3 screenPos, GameObject uiTarget, bool touch) {
            nextDown = true; nextPos = screenPos; nextTarget = uiTarget; nextTouch = touch;
        }
        public static void Release(Vector3 screenPos) { nextUp = true; nextPos = screenPos; }
        public static void KeyDown(KeyCode key) => nextKey = key;

        /// <summary>The app goes to the background or comes back.</summary>
        public static void Pause(bool paused) {
            if (paused) { Broadcast("OnApplicationFocus", false); Broadcast("OnApplicationPause", true); }
            else { Broadcast("OnApplicationPause", false); Broadcast("OnApplicationFocus", true); }
        }

        /// <summary>One frame, in Unity's order.</summary>
        public static void Frame() {
            if (HasQuit) return;
            frame++;
            // deltaTime is a fixed FrameStep scaled by timeScale, where Unity measures the real
            // time of each frame; at timeScale 0.5 every frame moves the clock on by 1/120 s.
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.now += Time.deltaTime;
            ApplyInput();
            if (frame == focusBackFrame) Broadcast("OnApplicationFocus", true);
            foreach (MonoBehaviour b in LiveBehaviours().Where(b => !b.started)) {
                b.started = true;
                Send(b, "Start");
            }
            // Physics steps once per frame by that frame's deltaTime, and this loop never sends
            // FixedUpdate, where Unity runs FixedUpdate and physics on their own fixed step, zero
            // or more times a frame.
            Physics2D.Step(Time.deltaTime);
            foreach (Animator a in Live().SelectMany(g => g.components.OfType<Animator>()).Where(a => a.enabled)) a.stateTime += Time.deltaTime;
            SendPointerEvents();
            Each("Update", true, null);
            ResumeCoroutines(false);
            foreach (var inv in invokes.Where(i => Due(i.due)).ToList()) {
                invokes.Remove(inv);
                if (inv.owner) Send(inv.owner, inv.method);
            }
            Each("LateUpdate", true, null);
            ResumeCoroutines(true);
            foreach (var d in destroys.Where(d => Due(d.due)).ToList()) {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            int next = pendingLoad >= 0 ? pendingLoad : pendingAsync != null && pendingAsync.allowSceneActivation ? asyncScene : -1;
            if (next >= 0) LoadNow(next);
            objects.RemoveAll(o => o.destroyed);
        }

        /// <summary>Whether a time in game seconds has come, allowing for the sum of frame steps.</summary>
        static bool Due(double due) => due <= Time.now + 1e-6;

        static void ApplyInput() {
            Input.mouseDown = nextDown; Input.mouseUp = nextUp; Input.key = nextKey;
            if (nextDown || nextUp) Input.mousePosition = nextPos;
            Input.touches.Clear();
            if (nextDown) { pressTouch = nextTouch; pressTarget = nextTarget; pointerTarget = nextTarget; }
            else if (!nextUp) pointerTarget = null;
            if (nextDown && pressTouch) Input.touches.Add(new Touch { phase = TouchPhase.Began });
            if (nextUp && pressTouch) Input.touches.Add(new Touch { phase = TouchPhase.Ended });
            nextDown = nextUp = false; nextKey = null;
        }

        static void SendPointerEvents() {
            if (pressTarget == null) return;
            var data = new PointerEventData();
            if (Input.mouseDown) {
                foreach (var h in Handlers<IPointerDownHandler>(pressTarget)) h.OnPointerDown(data);
            }
            if (Input.mouseUp) {
                GameObject target = pressTarget;
                pressTarget = null;
                foreach (var h in Handlers<IPointerUpHandler>(target)) h.OnPointerUp(data);
                Button button = target.GetComponent<Button>();
                // onClick fires on any release that ends a press on the button, wherever the
                // pointer is, and checks only enabled and active; Unity's Button also needs the
                // release over the pressed object and the button interactable.
                if (button != null && button.enabled && target.activeInHierarchy) Catch(() => button.onClick.Invoke());
            }
        }

        /// <summary>The handlers of the first object, from the target up, that has any.</summary>
        static List<T> Handlers<T>(GameObject go) {
            for (Transform t = go.transform; t != null; t = t.parent) {
                var list = t.gameObject.components.OfType<T>().ToList();
                if (list.Count > 0) return list;
            }
            return new List<T>();
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy && !g.IsPrefab).ToList();
        static bool IsLive(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        static List<MonoBehaviour> LiveBehaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        internal static void Broadcast(string method, params object[] args) => Each(method, false, args);
        static void Each(string method, bool startedOnly, object[] args) {
            foreach (MonoBehaviour b in LiveBehaviours()) {
                if (IsLive(b) && (b.started || !startedOnly)) Send(b, method, args);
            }
        }

        internal static void SendTo(GameObject go, string method, object arg) {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) {
                if (IsLive(b)) Send(b, method, arg);
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static void Send(MonoBehaviour b, string name, params object[] args) {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m)) {
                for (Type t = type; t != null && m == null; t = t.BaseType) {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                }
                methods[(type, name)] = m;
            }
            if (m == null) return;
            object[] given = m.GetParameters().Length == 0 ? null : args;
            Catch(() => m.Invoke(b, given));
        }

        /// <summary>As Unity, an exception in a script is printed and the frame goes on.</summary>
        static void Catch(Action action) {
            try { action(); }
            catch (Exception e) {
                if (e is TargetInvocationException t) e = t.InnerException;
                Debug.Log("[exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>Awake on first activation, then OnEnable.</summary>
        internal static void Activate(IEnumerable<MonoBehaviour> behaviours) {
            if (loading) return;
            foreach (MonoBehaviour b in behaviours.ToList()) {
                if (b.destroyed || !b.gameObject.activeInHierarchy || b.gameObject.IsPrefab) continue;
                if (!b.awoken) {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (IsLive(b)) Send(b, "OnEnable");
            }
        }

        /// <summary>OnDisable, and the behaviours' coroutines stop.</summary>
        internal static void Deactivate(IEnumerable<MonoBehaviour> behaviours) {
            if (loading) return;
            foreach (MonoBehaviour b in behaviours.ToList()) {
                if (b.destroyed || b.gameObject.IsPrefab) continue;
                if (b.awoken && b.enabled) Send(b, "OnDisable");
                b.StopAllCoroutines();
            }
        }

        internal static void Advance(Coroutine co) {
            try {
                if (!co.routine.MoveNext()) {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e) {
                co.done = true;
                Catch(() => throw e);
                return;
            }
            co.wait = co.routine.Current;
            co.frame = frame;
            if (co.wait is WaitForSeconds w) co.due = Time.now + w.seconds;
        }

        static void ResumeCoroutines(bool endOfFrame) {
            foreach (Coroutine co in coroutines.ToList()) {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) {
                    co.done = true;
                    continue;
                }
                // Any other yielded value, a nested Coroutine included, resumes on the next frame,
                // where Unity waits for a nested coroutine to finish.
                bool ready = co.wait switch {
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds _ => !endOfFrame && Due(co.due),
                    WaitUntil u => !endOfFrame && co.frame < frame && u.predicate(),
                    _ => !endOfFrame && co.frame < frame
                };
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void ScheduleDestroy(Object obj, float t) {
            if (obj) destroys.Add((obj, Time.now + t));
        }

        /// <summary>
        /// Destroying sends OnDisable to live scripts but no OnDestroy, which Unity sends to each
        /// destroyed script that has awoken.
        /// </summary>
        static void DestroyNow(Object obj) {
            if (!obj) return;
            if (obj is GameObject go) {
                if (!go.IsPrefab) Deactivate(go.Behaviours());
                go.transform.parent?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(c is Transform)) {
                if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Deactivate(new[] { mb });
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static void MarkDestroyed(GameObject go) {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform t in go.transform.children) MarkDestroyed(t.gameObject);
        }

        /// <summary>Destroys every object of the loaded scene, builds scene index, then Awake and OnEnable.</summary>
        static void LoadNow(int index) {
            pendingLoad = -1;
            pendingAsync = null;
            foreach (GameObject root in objects.Where(g => g.transform.parent == null && g.sceneIndex >= 0).ToList()) DestroyNow(root);
            objects.RemoveAll(o => o.destroyed);
            LoadedScene = index;
            loading = true;
            try { builder(index); }
            finally { loading = false; }
            Activate(Live().Where(g => g.Root.sceneIndex == index).SelectMany(g => g.components.OfType<MonoBehaviour>()));
        }

        /// <summary>Clones the hierarchy as Unity does: new components, serialized fields copied, inner references remapped.</summary>
        internal static GameObject Clone(GameObject original, Action<GameObject> place) {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = CloneTree(original, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            clone.name = original.name + "(Clone)";
            clone.sceneIndex = LoadedScene;
            place?.Invoke(clone);
            Activate(clone.Behaviours());
            return clone;
        }

        static GameObject CloneTree(GameObject o, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs) {
            var c = new GameObject(o.name) { tag = o.tag, layer = o.layer, m_Active = o.m_Active };
            map[o] = c;
            map[o.transform] = c.transform;
            c.transform.localPosition = o.transform.localPosition;
            c.transform.localRotation = o.transform.localRotation;
            c.transform.localScale = o.transform.localScale;
            if (parent != null) c.transform.SetParentRaw(parent);
            foreach (Component comp in o.components.Where(x => !(x is Transform))) {
                var n = (Component)Activator.CreateInstance(comp.GetType(), true);
                c.Attach(n);
                map[comp] = n;
                pairs.Add((comp, n));
            }
            foreach (Transform child in o.transform.children) CloneTree(child.gameObject, c.transform, map, pairs);
            return c;
        }

        /// <summary>A script's serialized fields (public or [SerializeField], not static), or all an engine component's state.</summary>
        static IEnumerable<FieldInfo> SerializedFields(Type type) {
            bool script = typeof(MonoBehaviour).IsAssignableFrom(type);
            for (Type t = type; t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (script && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    yield return f;
                }
            }
            if (script) yield return typeof(Behaviour).GetField("m_Enabled", BindingFlags.Instance | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Only these field types are copied for scripts; Unity also copies fields of custom
        /// [Serializable] classes and structs and of its other value types such as Rect, which a
        /// clone here keeps as its own constructor set them.
        /// </summary>
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
            t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion) ||
            (t.IsArray && Serializable(t.GetElementType())) ||
            (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]));

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map) {
            switch (v) {
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(CopyValue(x, map));
                    return nl;
                case IDictionary d:
                    var nd = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in d) nd[e.Key] = e.Value;
                    return nd;
                default:
                    return v;
            }
        }

        /// <summary>As Unity's serializer: a new script's null arrays and Lists become empty, null strings "".</summary>
        internal static void FillSerializedNulls(Component c) {
            if (!(c is MonoBehaviour)) return;
            foreach (FieldInfo f in SerializedFields(c.GetType()).Where(f => f.GetValue(c) == null)) {
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType) f.SetValue(c, Activator.CreateInstance(t));
            }
        }
    }
}
