// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour (UnityEngine): one static scene.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_ActiveCached;   // the active state the messages were last sent for
        internal int m_Layer;

        public GameObject() : this("GameObject") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool live) {
            this.name = name;
            m_ActiveCached = live;
            AttachRaw(new Transform());
            EngineLoop.Register(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy {
            get { return m_ActiveSelf && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// A destroyed object ignores SetActive here, whereas in Unity using a destroyed GameObject
        /// throws MissingReferenceException.
        /// </summary>
        public void SetActive(bool value) {
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Propagate(this);
        }

        // Sends Awake/OnEnable or OnDisable down the hierarchy where the active state changed.
        internal static void Propagate(GameObject go) {
            if (go.m_Destroyed) return;
            bool now = go.activeInHierarchy;
            if (now != go.m_ActiveCached) {
                go.m_ActiveCached = now;
                foreach (var c in go.m_Components.ToArray()) {
                    if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                    if (now) mb.Activate(); else mb.Deactivate();
                }
            }
            foreach (var child in go.transform.m_Children.ToArray()) Propagate(child.gameObject);
        }

        internal Component AttachRaw(Component c) {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.Register(mb);
            return c;
        }

        // Turns the Transform into a RectTransform, keeping its place in the hierarchy.
        internal RectTransform ConvertToRect() {
            var old = transform;
            if (old is RectTransform r) return r;
            var rt = new RectTransform();
            rt.m_GameObject = this;
            rt.CopyLocal(old);
            rt.m_Parent = old.m_Parent;
            rt.localPosition = old.m_LocalPosition;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (var ch in rt.m_Children) ch.m_Parent = rt;
            m_Components[0] = rt;
            old.m_Destroyed = true;
            return rt;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) {
            if (type == typeof(RectTransform)) return ConvertToRect();
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1 }) {
                    if (req != null && !req.IsAssignableFrom(type) && GetComponent(req) == null) AddComponent(req);
                }
            }
            var c = AttachRaw((Component)Create(type));
            if (c is MonoBehaviour mb && m_ActiveCached) mb.Activate();
            return c;
        }

        public Component GetComponent(Type type) {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        public T GetComponent<T>() {
            foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) return t;
            return default(T);
        }
        public T[] GetComponents<T>() {
            var list = new List<T>();
            foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            foreach (var child in go.transform.m_Children) Collect(child.gameObject, includeInactive, list);
        }
        /// <summary>
        /// Inactive objects are searched too here; Unity's overload without includeInactive skips
        /// components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>() {
            for (var t = transform; t != null; t = t.m_Parent) {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        internal void DestroyNow() {
            if (m_Destroyed) return;
            foreach (var child in transform.m_Children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in m_Components.ToArray()) if (c is MonoBehaviour mb) mb.SendDestroy();
            foreach (var c in m_Components) c.m_Destroyed = true;
            transform.Detach();
            m_Destroyed = true;
            EngineLoop.Unregister(this);
        }
    }

    public class Component : Object {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        internal virtual void DestroyNow() {
            if (m_Destroyed) return;
            // Destroying a Transform destroys its whole GameObject here, whereas Unity refuses to
            // destroy a Transform and logs an error.
            if (this is Transform) { m_GameObject.DestroyNow(); return; }
            if (this is MonoBehaviour mb) mb.SendDestroy();
            m_Destroyed = true;
            m_GameObject.m_Components.Remove(this);
        }
    }

    public class Behaviour : Component {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled {
            get { return m_Enabled; }
            set {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) mb.EnabledChanged();
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour {
        [NonSerialized] bool m_Awoken, m_EnableSent, m_DestroySent;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        internal bool Running { get { return m_EnableSent && !m_Destroyed; } }

        internal void Activate() {
            if (!m_Awoken) { m_Awoken = true; Messages.Send(this, "Awake"); }
            if (m_Enabled && !m_EnableSent && !m_Destroyed && m_GameObject.m_ActiveCached) { m_EnableSent = true; Messages.Send(this, "OnEnable"); }
        }
        internal void Deactivate() {
            if (m_EnableSent) { m_EnableSent = false; Messages.Send(this, "OnDisable"); }
            StopAllCoroutines();
        }
        internal void EnabledChanged() {
            if (!m_Awoken || !m_GameObject.m_ActiveCached) return;
            if (m_Enabled && !m_EnableSent) { m_EnableSent = true; Messages.Send(this, "OnEnable"); }
            else if (!m_Enabled && m_EnableSent) { m_EnableSent = false; Messages.Send(this, "OnDisable"); }
        }
        internal void SendDestroy() {
            if (m_DestroySent) return;
            m_DestroySent = true;
            Deactivate();
            if (m_Awoken) Messages.Send(this, "OnDestroy");
        }

        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!m_GameObject.activeInHierarchy) {
                Debug.LogError(name + ": no coroutine starts on an inactive object");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            co.MoveNext();
            return co;
        }
        public void StopCoroutine(Coroutine routine) {
            if (routine == null) return;
            routine.done = true;
            m_Coroutines.Remove(routine);
        }
        public void StopAllCoroutines() {
            foreach (var co in m_Coroutines) co.done = true;
            m_Coroutines.Clear();
        }
    }

    public sealed class Coroutine {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object wait;
        int waitFrame;
        float waitStart;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        // WaitForSeconds waits scaled time; anything else (null) waits a frame.
        internal bool Ready() {
            if (wait is WaitForSeconds w) return Time.time >= waitStart + w.m_Seconds;
            // A yielded Coroutine or IEnumerator is not waited on here as it is in Unity; it
            // resumes after one frame, like null.
            return Time.frameCount > waitFrame;
        }

        // Runs the routine until its next yield.
        internal void MoveNext() {
            if (done) return;
            bool more;
            try {
                more = routine.MoveNext();
            } catch (Exception e) {
                Debug.LogException(e);
                more = false;
            }
            if (!more) { done = true; owner.m_Coroutines.Remove(this); return; }
            wait = routine.Current;
            waitFrame = Time.frameCount;
            waitStart = Time.time;
        }
    }

    public sealed class WaitForSeconds {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
