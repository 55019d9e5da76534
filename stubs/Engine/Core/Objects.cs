// Stand-in for Unity's object model: Object, Component, Behaviour, MonoBehaviour, GameObject, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value ?? ""; }

        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";
        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static void Destroy(Object obj) => World.DestroyLater(obj, 0);
        public static void Destroy(Object obj, float t) => World.DestroyLater(obj, t);
        public static void DestroyImmediate(Object obj) => World.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target) => World.Keep(target);
        public static T Instantiate<T>(T original) where T : Object => (T)World.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)World.Clone(original, parent);
        public static Object Instantiate(Object original) => World.Clone(original, null);
        public static Object Instantiate(Object original, Transform parent) => World.Clone(original, parent);
        public static Object FindObjectOfType(Type type) { var a = World.FindAll(type); return a.Count > 0 ? a[0] : null; }
        public static Object[] FindObjectsOfType(Type type) => World.FindAll(type).ToArray();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => World.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public override string name
        {
            get => go != null ? go.name : base.name;
            set { if (go != null) go.name = value; else base.name = value; }
        }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T[] GetComponents<T>() => go.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; EnabledChanged(); }
        }
        internal virtual void EnabledChanged() { }
        public bool isActiveAndEnabled => _enabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;
        internal override void EnabledChanged()
        {
            if (go == null || !go.IsLive || World.building) return;
            if (_enabled) { if (go.activeInHierarchy) World.Activate(this); }
            else World.Deactivate(this);
        }
        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCo(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in World.coroutines) if (c.owner == (object)this && c.stack.Contains(routine)) c.done = true; }
        // Unity stops by name only coroutines started by name; src starts none by name.
        public void StopCoroutine(string methodName) { }
        public void StopAllCoroutines() { foreach (var c in World.coroutines) if (c.owner == (object)this) c.done = true; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal readonly Transform tr = new RectTransform();
        internal bool activeSelf_ = true, placeholder, asset;
        internal int scene;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            placeholder = World.building;
            Attach(tr);
            World.AddRoot(this);
        }
        internal GameObject(string name, bool placeholder) { this.name = name; this.placeholder = placeholder; Attach(tr); }
        internal void Attach(Component c) { c.go = this; comps.Add(c); }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => activeSelf_ && (tr.parentT == null || tr.parentT.go.activeInHierarchy);
        internal GameObject Root { get { var t = tr; while (t.parentT != null) t = t.parentT; return t.go; } }
        internal bool IsLive => !destroyed && !Root.asset;

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            bool was = activeInHierarchy;
            activeSelf_ = value;
            if (was != activeInHierarchy && IsLive && !World.building) World.Propagate(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: not a concrete Component type: " + type);
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            World.Born(c);
            return c;
        }

        internal Component Find(Type t, bool add)
        {
            foreach (var c in comps) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            if (add && placeholder && !destroyed && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                return AddComponent(t);
            return null;
        }
        public T GetComponent<T>() { var c = Find(typeof(T), true); return c == null ? default : (T)(object)c; }
        public Component GetComponent(Type type) => Find(type, true);
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (!c.destroyed && c is T x) l.Add(x); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var a = GetComponentsInChildren<T>(includeInactive);
            if (a.Length > 0) return a[0];
            return placeholder ? GetComponent<T>() : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                foreach (var c in g.comps) if (!c.destroyed && c is T x) l.Add(x);
                foreach (var k in g.tr.kids) Walk(k.go);
            }
            Walk(this);
            return l.ToArray();
        }
        public static GameObject Find(string name) => World.FindGo(name);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> kids = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }
        public void Rotate(Vector3 axis, float angle) => localEulerAngles += axis * angle;
        public Vector3 TransformPoint(Vector3 p) => position + p;
        public Vector3 InverseTransformPoint(Vector3 p) => p - position;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
        internal bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == (object)p) return true; return false; }

        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (var seg in path.Split('/'))
            {
                if (seg.Length == 0) continue;
                Transform next = null;
                foreach (var k in cur.kids) if (k.go.name == seg) { next = k; break; }
                if (next == null)
                {
                    if (!cur.go.placeholder || cur.go.destroyed) return null;
                    var g = new GameObject(seg, true);
                    g.tr.Link(cur);
                    next = g.tr;
                }
                cur = next;
            }
            return cur;
        }

        internal void Unlink()
        {
            if (parentT != null) parentT.kids.Remove(this);
            else World.roots.Remove(go);
            parentT = null;
        }
        internal void Link(Transform p) { parentT = p; p.kids.Add(this); }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == (object)parentT) return;
            if (p != null && p.IsChildOf(this)) { Out.Print("error", "SetParent: a transform cannot be its own ancestor"); return; }
            bool live = go.IsLive, was = go.activeInHierarchy;
            int scene = go.Root.scene;
            Vector3 world = position;
            Unlink();
            if (p != null) Link(p);
            else if (live) { go.scene = scene; World.roots.Add(go); }
            if (worldPositionStays) position = world;
            bool now = go.activeInHierarchy;
            if (live && go.IsLive && was != now && !World.building) World.Propagate(go, now);
        }

        List<Transform> SiblingList => parentT != null ? parentT.kids : World.roots.ConvertAll(g => g.tr);
        public int GetSiblingIndex() => SiblingList.IndexOf(this);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetSiblingIndex(int index)
        {
            if (parentT != null) { Move(parentT.kids, this, index); return; }
            if (!World.roots.Contains(go)) return;
            World.roots.Remove(go);
            World.roots.Insert(Math.Max(0, Math.Min(index, World.roots.Count)), go);
        }
        static void Move(List<Transform> list, Transform t, int index)
        {
            list.Remove(t);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), t);
        }

        internal virtual void CopyFrom(Transform s) { localPosition = s.localPosition; localScale = s.localScale; localEulerAngles = s.localEulerAngles; }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var s = sizeDelta;
            if (axis == Axis.Horizontal) s.x = size; else s.y = size;
            sizeDelta = s;
        }
        internal override void CopyFrom(Transform s)
        {
            base.CopyFrom(s);
            if (s is RectTransform r)
            {
                sizeDelta = r.sizeDelta; offsetMin = r.offsetMin; offsetMax = r.offsetMax;
            }
        }
    }
}
