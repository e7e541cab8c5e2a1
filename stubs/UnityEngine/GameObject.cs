// Stand-in for UnityEngine.GameObject, Component, Transform and RectTransform: components on an
// object, the active state, and the Transform hierarchy (2D: rotation does not move children).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        [NonCopied] internal bool keepOnLoad;
        bool m_Active = true;
        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rect) {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.Attach(this);
            components.Add(transform);
            Engine.gameObjects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => !destroyed && m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// An undefined tag just gives false here, where Unity logs an error that the tag is not
        /// defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;
        internal void SetActiveRaw(bool v) { m_Active = v; }
        public void SetActive(bool value) {
            if (m_Active == value || destroyed) return;
            m_Active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) {
            // an object has one transform: adding a RectTransform replaces its Transform, as in Unity
            if (typeof(Transform).IsAssignableFrom(type)) return type.IsInstanceOfType(transform) ? transform : ReplaceTransform(type);
            // Only the first required type is read here; Unity's RequireComponent can name up to
            // three types and adds each one that is missing.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Engine.Register(c);
            Engine.Refresh(this);
            return c;
        }
        Transform ReplaceTransform(Type type) {
            var t = (Transform)Activator.CreateInstance(type, true);
            t.Attach(this);
            t.TakePlaceOf(transform);
            components[components.IndexOf(transform)] = t;
            transform.destroyed = true;
            return transform = t;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var found = new List<T>();
            void Walk(GameObject g) {
                if (!includeInactive && !g.activeInHierarchy) return;
                found.AddRange(g.GetComponents<T>());
                foreach (var ch in g.transform.children.ToList()) Walk(ch.gameObject);
            }
            Walk(this);
            return found.ToArray();
        }
        public T GetComponentInParent<T>() {
            // Inactive objects are searched too, unlike Unity's default, which returns only
            // components on active objects.
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        /// <summary>The active GameObject with that name, or at that path from a root ("a/b").</summary>
        public static GameObject Find(string name) {
            if (name.Contains('/')) {
                var parts = name.Trim('/').Split('/');
                foreach (var root in Engine.gameObjects.Where(g => !g.destroyed && g.transform.parent == null && g.name == parts[0]).ToList()) {
                    var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1) t = root.transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.gameObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.CallByName(c, methodName, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
    }

    public class Component : Object {
        [NonCopied] GameObject m_GameObject;
        internal virtual void Attach(GameObject go) { m_GameObject = go; }
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public override string name { get => m_GameObject?.name; set { if (m_GameObject != null) m_GameObject.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string t) => gameObject.tag == t;
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
    }

    public class Transform : Component, IEnumerable<Transform> {
        [NonCopied] Transform m_Parent;
        [NonCopied] internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition, m_LocalEuler, m_LocalScale = Vector3.one;

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator<Transform> GetEnumerator() => children.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays) {
            Vector3 world = position, scale = lossyScale, euler = eulerAngles;
            SetParentRaw(p);
            if (worldPositionStays) {
                position = world; eulerAngles = euler;
                var ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!Engine.Loading) Engine.Refresh(gameObject);
        }
        internal void SetParentRaw(Transform p) {
            m_Parent?.children.Remove(this);
            m_Parent = p;
            p?.children.Add(this);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;
        /// <summary>Stands where old stood: its parent and sibling index, its children, its local position, rotation and scale.</summary>
        internal void TakePlaceOf(Transform old) {
            (m_Parent, m_LocalPosition, m_LocalEuler, m_LocalScale) = (old.m_Parent, old.m_LocalPosition, old.m_LocalEuler, old.m_LocalScale);
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(old)] = this;
            foreach (var ch in old.children) { ch.m_Parent = this; children.Add(ch); }
            old.m_Parent = null; old.children.Clear();
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalEuler; set => m_LocalEuler = value; }
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
        public Vector3 position {
            // Unlike Unity, the parent's rotation is left out, so rotating a parent never swings
            // its children's positions around it.
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
            set {
                if (m_Parent == null) { m_LocalPosition = value; return; }
                Vector3 d = value - m_Parent.position, s = m_Parent.lossyScale;
                m_LocalPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }
        public Vector3 eulerAngles {
            // Rotations are summed per axis and never wrapped here, whereas Unity composes them as
            // quaternions and reports angles in the range 0 to 360.
            get => m_Parent == null ? m_LocalEuler : m_Parent.eulerAngles + m_LocalEuler;
            set => m_LocalEuler = m_Parent == null ? value : value - m_Parent.eulerAngles;
        }
        public void Rotate(Vector3 euler) => m_LocalEuler += euler;
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public Transform Find(string n) {
            Transform cur = this;
            foreach (var part in n.Split('/')) {
                cur = cur.children.FirstOrDefault(c => c.name == part);
                if (cur == null) return null;
            }
            return cur;
        }
        /// <summary>
        /// A root always gives 0 here and ignores SetSiblingIndex, while in Unity a root has and
        /// can change its order among the scene's roots.
        /// </summary>
        public int GetSiblingIndex() => m_Parent == null ? 0 : m_Parent.children.IndexOf(this);
        public void SetSiblingIndex(int i) {
            if (m_Parent == null) return;
            m_Parent.children.Remove(this);
            m_Parent.children.Insert(Math.Max(0, Math.Min(i, m_Parent.children.Count)), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
    }

    /// <summary>A UI transform: the anchored position is the local x and y.</summary>
    public class RectTransform : Transform {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
