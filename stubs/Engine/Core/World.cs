// Stand-in for Unity's native object bookkeeping: scenes, message calls, activation, destroy, Instantiate, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    internal static class World
    {
        internal const int Kept = -1;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
        internal static readonly List<Animator> animators = new List<Animator>();
        // Scripts attached by a typed `add`: their Start waits until the `set` lines after it are applied.
        internal static readonly HashSet<MonoBehaviour> held = new HashSet<MonoBehaviour>();
        internal static List<MonoBehaviour> deferred;
        internal static bool building => deferred != null;
        internal static int activeScene, lastHandle;
        internal static string activeSceneName = "";

        internal static void AddRoot(GameObject g) { g.scene = activeScene; roots.Add(g); }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> msgCache = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Msg(Type type, string name)
        {
            if (msgCache.TryGetValue((type, name), out var m)) return m;
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, f, null, Type.EmptyTypes, null);
            return msgCache[(type, name)] = m;
        }
        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = Msg(mb.GetType(), name);
            if (m == null) return;
            try
            {
                if (m.Invoke(mb, null) is IEnumerator e && name == "Start") StartCo(mb, e);
            }
            catch (Exception e) { Report(e); }
        }
        /// <summary>
        /// Prints only the innermost exception's type, its message and its first three stack frames
        /// on one line, unlike Unity's console, which keeps the full stack trace.
        /// </summary>
        internal static void Report(Exception e, string tag = "exception")
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var frames = (e.StackTrace ?? "").Split('\n');
            var top = new List<string>();
            foreach (var f in frames) { var x = f.Trim(); if (x.Length > 0 && top.Count < 3) top.Add(x); }
            Out.Print(tag, e.GetType().FullName + ": " + e.Message + (top.Count > 0 ? " | " + string.Join(" | ", top) : ""));
        }

        // ---- lifecycle ----
        internal static void Born(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (!c.go.IsLive) return;
            if (building) deferred.Add(mb);
            else if (c.go.activeInHierarchy) Activate(mb);
        }
        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (mb._enabled && !mb.enabledCalled) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
        }
        internal static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
        }
        static void Subtree(GameObject g, List<GameObject> into, bool onlySelfActive)
        {
            into.Add(g);
            foreach (var k in g.tr.kids.ToArray()) if (!onlySelfActive || k.go.activeSelf_) Subtree(k.go, into, onlySelfActive);
        }
        internal static void Propagate(GameObject g, bool active)
        {
            var all = new List<GameObject>();
            Subtree(g, all, true);
            foreach (var x in all)
                foreach (var c in x.comps.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    if (active) { if (x.activeInHierarchy) Activate(mb); }
                    else { Deactivate(mb); StopCos(mb); }
                }
        }
        static void StopCos(MonoBehaviour mb) { foreach (var co in coroutines) if (co.owner == (object)mb) co.done = true; }

        // ---- destroy ----
        internal static void DestroyLater(Object o, float t)
        {
            if (Object.IsNull(o)) return;
            pendingDestroy.Add((o, Time.now + t));
        }
        internal static void ApplyDestroys()
        {
            var due = pendingDestroy.FindAll(p => p.at <= Time.now + 1e-6);
            pendingDestroy.RemoveAll(p => p.at <= Time.now + 1e-6);
            foreach (var p in due) DestroyNow(p.obj);
        }
        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g)
            {
                var all = new List<GameObject>();
                Subtree(g, all, false);
                foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour mb) Deactivate(mb);
                foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                if (g.destroyed) return;
                g.tr.Unlink();
                foreach (var x in all) { x.destroyed = true; foreach (var c in x.comps) { c.destroyed = true; if (c is MonoBehaviour mb) StopCos(mb); } }
            }
            else if (o is Transform) Out.Print("error", "Destroying the transform component is not allowed.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) { Deactivate(mb); if (mb.awoken) Call(mb, "OnDestroy"); StopCos(mb); }
                c.go?.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }
        /// <summary>
        /// Marks the whole root of the given object as kept even when the target is a child, unlike
        /// Unity, which ignores DontDestroyOnLoad on a non-root object and logs a warning.
        /// Placeholder asset roots stay unmarked.
        /// </summary>
        internal static void Keep(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            if (Object.IsNull(g)) return;
            var r = g.Root;
            if (!r.asset) r.scene = Kept;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                var o = original.ShallowCopy();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(src, map);
            foreach (var kv in map)
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.tr.Link(parent);
            else AddRoot(copy);
            var all = new List<GameObject>();
            Subtree(copy, all, false);
            foreach (var x in all) foreach (var c in x.comps.ToArray()) Born(c);
            return map[original];
        }
        static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, s.placeholder) { activeSelf_ = s.activeSelf_ };
            map[s] = g;
            map[s.tr] = g.tr;
            g.tr.CopyFrom(s.tr);
            foreach (var c in s.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                g.Attach(n);
                map[c] = n;
            }
            foreach (var k in s.tr.kids) CopyTree(k.go, map).tr.Link(g.tr);
            return g;
        }
        // Copies what Unity would serialize: public/[SerializeField] fields (all fields of engine stand-in
        // types); values, strings and Object references (remapped into the copy), arrays and lists copied.
        static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
        {
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            object Remap(object v) => v is Object o && map.TryGetValue(o, out var n) ? n : v;
            for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var fi in t.GetFields(f))
                {
                    if (fi.IsInitOnly || fi.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && !fi.IsPublic && !fi.IsDefined(typeof(SerializeField), true)) continue;
                    // Fields of any other class type, such as a [Serializable] class, are not
                    // copied and keep whatever the new instance's constructor set, unlike Unity,
                    // which deep-copies serializable classes into the clone.
                    var ft = fi.FieldType;
                    var v = fi.GetValue(s);
                    if (ft.IsValueType || ft == typeof(string)) fi.SetValue(d, v);
                    else if (typeof(Object).IsAssignableFrom(ft)) fi.SetValue(d, Remap(v));
                    else if (v is Array a && ft.IsArray)
                    {
                        var b = Array.CreateInstance(ft.GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i)), i);
                        fi.SetValue(d, b);
                    }
                    else if (v is IList l && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var n = (IList)Activator.CreateInstance(ft);
                        foreach (var e in l) n.Add(Remap(e));
                        fi.SetValue(d, n);
                    }
                }
            }
        }

        // ---- finding ----
        internal static List<GameObject> OrderedRoots()
        {
            var l = roots.FindAll(r => r.scene == activeScene);
            l.AddRange(roots.FindAll(r => r.scene == Kept));
            return l;
        }
        static void ActiveWalk(GameObject g, Action<GameObject> f)
        {
            if (!g.activeSelf_ || g.destroyed) return;
            f(g);
            foreach (var k in g.tr.kids.ToArray()) ActiveWalk(k.go, f);
        }
        internal static List<Object> FindAll(Type t)
        {
            var l = new List<Object>();
            foreach (var r in OrderedRoots())
                ActiveWalk(r, g => { foreach (var c in g.comps) if (!c.destroyed && t.IsInstanceOfType(c)) l.Add(c); if (t.IsInstanceOfType(g)) l.Add(g); });
            return l;
        }
        // Breadth first, so that a root or a shallow object wins over a deeper one of the same name.
        internal static GameObject FindGo(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool rooted = path.StartsWith("/");
            var segs = path.Trim('/').Split('/');
            for (var level = OrderedRoots(); level.Count > 0; )
            {
                var next = new List<GameObject>();
                foreach (var g in level)
                {
                    if (!g.activeSelf_ || g.destroyed) continue;
                    var t = g.tr;
                    int i = segs.Length - 1;
                    for (; i >= 0 && t != null && t.go.name == segs[i]; i--) t = t.parentT;
                    if (i < 0 && (!rooted || t == null)) return g;
                    next.AddRange(g.tr.kids.ConvertAll(k => k.go));
                }
                level = next;
            }
            return null;
        }
        // Path as `tree` shows it: names from a root, '/'-separated; active objects only.
        internal static GameObject FindPath(string path)
        {
            var segs = path.Trim('/').Split('/');
            GameObject Walk(IEnumerable<GameObject> list, int i)
            {
                foreach (var g in list)
                {
                    if (!g.activeSelf_ || g.destroyed || g.name != segs[i]) continue;
                    if (i == segs.Length - 1) return g;
                    var r = Walk(g.tr.kids.ConvertAll(k => k.go), i + 1);
                    if (r != null) return r;
                }
                return null;
            }
            return Walk(OrderedRoots(), 0);
        }

        // ---- coroutines ----
        internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) { Out.Print("error", "StartCoroutine: routine is null"); return null; }
            if (mb.go != null && mb.go.IsLive && !mb.go.activeInHierarchy)
            {
                Out.Print("error", "Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            if (co.done) return;
            if (co.owner.destroyed) { co.done = true; return; }
            if (!Ready(co)) return;
            co.wait = null;
            while (true)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                if (y is WaitForSeconds w) co.until = Time.now + w.seconds;
                co.wait = y;
                return;
            }
        }
        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.now >= co.until - 1e-6;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        // ---- frame ----
        internal static void Frame()
        {
            SceneManager.LoadPending();
            var snap = behaviours.ToArray();
            foreach (var mb in snap)
                if (!mb.destroyed && mb.awoken && !mb.started && mb.isActiveAndEnabled && !held.Contains(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in snap)
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.lastFrame != Time.frameCount) Step(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var mb in snap)
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            ApplyDestroys();
            animators.RemoveAll(a => a.destroyed);
            foreach (var a in animators.ToArray()) if (a.isActiveAndEnabled && a.go.IsLive) a.Advance(Time.deltaTime);
            behaviours.RemoveAll(b => b.destroyed);
            Time.Advance();
        }

        internal static void Reset()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); animators.Clear(); held.Clear();
            deferred = null;
            activeScene = 0; activeSceneName = "";
            SceneManager.pending.Clear();
            Resources.cache.Clear();
            PlayerPrefs.Forget();
            Time.Reset();
        }
    }
}
