// Stand-in for the Unity engine (not rebuilt): objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object {
        string m_Name = "";
        internal bool destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }

        // As Unity: a destroyed object compares equal to null.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override string ToString() => name;

        /// <summary>
        /// Only GameObjects can be cloned: a component as original fails the cast with
        /// InvalidCastException, where Unity clones the component's whole object and returns the
        /// copied component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)EngineHost.Clone((GameObject)(Object)original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)(Object)EngineHost.Clone((GameObject)(Object)original, go => { go.transform.position = position; go.transform.rotation = rotation; });
        /// <summary>Destroys at the end of the frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0) => EngineHost.ScheduleDestroy(obj, t);
        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.Root.sceneIndex = EngineHost.DontDestroyScene;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        /// <summary>On a root: the scene it belongs to, a prefab or kept by DontDestroyOnLoad.</summary>
        internal int sceneIndex;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public GameObject gameObject => this;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            sceneIndex = EngineHost.LoadedScene;
            EngineHost.objects.Add(this);
        }

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        internal bool IsPrefab => Root.sceneIndex == EngineHost.PrefabScene;
        internal void Attach(Component c) { c.go = this; components.Add(c); }

        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            EngineHost.FillSerializedNulls(c);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) EngineHost.Activate(new[] { mb });
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() {
            if (!activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public void SetActive(bool value) {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            var before = Behaviours();
            m_Active = value;
            if (was == activeInHierarchy) return;
            if (value) EngineHost.Activate(Behaviours());
            else EngineHost.Deactivate(before);
        }

        /// <summary>The behaviours of this object and its active children, parents first.</summary>
        internal List<MonoBehaviour> Behaviours() {
            var list = new List<MonoBehaviour>();
            if (!activeInHierarchy) return list;
            list.AddRange(components.OfType<MonoBehaviour>());
            foreach (Transform t in transform.children.ToList()) list.AddRange(t.gameObject.Behaviours());
            return list;
        }

        public static GameObject Find(string name) => EngineHost.Live().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives null in this stub, and the tag setter takes any string;
        /// Unity throws for a tag missing from its tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag) => EngineHost.Live().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component {
        internal bool m_Enabled = true;
        public bool enabled {
            get => m_Enabled;
            set {
                if (m_Enabled == value) return;
                m_Enabled = value;
                EnabledChanged();
            }
        }
        internal virtual void EnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour {
        [NonSerialized] internal bool awoken, started;

        internal override void EnabledChanged() {
            if (!gameObject.activeInHierarchy || gameObject.IsPrefab || EngineHost.loading) return;
            EngineHost.Send(this, enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            var co = new Coroutine { routine = routine, owner = this };
            EngineHost.coroutines.Add(co);
            EngineHost.Advance(co);
            return co;
        }
        public void StopCoroutine(Coroutine routine) => routine.done = true;
        public void StopAllCoroutines() {
            foreach (Coroutine co in EngineHost.coroutines.Where(c => c.owner == this)) co.done = true;
        }
        public void Invoke(string methodName, float time) => EngineHost.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component, IEnumerable {
        Vector3 m_LocalPosition;
        float m_LocalAngle;
        Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => Quaternion.Euler(0, 0, m_LocalAngle); set => m_LocalAngle = value.angle; }
        float Angle => m_LocalAngle + (m_Parent == null ? 0 : m_Parent.Angle);
        public Quaternion rotation {
            get => Quaternion.Euler(0, 0, Angle);
            set => m_LocalAngle = value.angle - (m_Parent == null ? 0 : m_Parent.Angle);
        }
        Vector3 LossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.LossyScale, localScale);
        public Vector3 position {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        internal float Scale => Math.Max(Math.Abs(LossyScale.x), Math.Abs(LossyScale.y));
        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(LossyScale, p);
        Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 s = LossyScale, v = Quaternion.Euler(0, 0, -Angle) * (p - position);
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }

        /// <summary>Setting it keeps the world position and rotation, as Unity.</summary>
        public Transform parent {
            get => m_Parent;
            set {
                if (m_Parent == value) return;
                bool was = gameObject.activeInHierarchy;
                var before = gameObject.Behaviours();
                int scene = gameObject.Root.sceneIndex;
                Vector3 pos = position;
                Quaternion rot = rotation;
                m_Parent?.children.Remove(this);
                m_Parent = value;
                m_Parent?.children.Add(this);
                if (m_Parent == null) gameObject.sceneIndex = scene;
                position = pos;
                rotation = rot;
                if (was != gameObject.activeInHierarchy) {
                    if (was) EngineHost.Deactivate(before);
                    else EngineHost.Activate(gameObject.Behaviours());
                }
            }
        }
        internal void SetParentRaw(Transform p) { m_Parent = p; p.children.Add(this); }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public void Rotate(Vector3 eulers) => m_LocalAngle += eulers.z;
        public void Translate(Vector3 translation) => position += rotation * translation;
    }
}
