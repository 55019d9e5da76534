// Stand-in for Unity's Time, yield instructions, AsyncOperation, scene loading and script attributes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 30f;
        internal static double now, unscaled;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Frames always last a fixed 1/30 s scaled by timeScale, so deltaTime is 1/30 whenever
        /// timeScale is 1, unlike Unity, where it is the measured length of the previous frame.
        /// </summary>
        public static float deltaTime => Step * timeScale;
        public static float unscaledDeltaTime => Step;
        public static float time => (float)now;
        public static float unscaledTime => (float)unscaled;
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
        public static int frameCount { get; private set; }
        internal static void Advance() { now += deltaTime; unscaled += Step; frameCount++; }
        internal static void Reset() { now = unscaled = 0; frameCount = 0; timeScale = 1f; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal object wait;
        internal double until;
        internal bool done;
        internal int lastFrame = -1;
    }
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;
        internal float prog;
        public bool isDone => done;
        public float progress => done ? 1f : prog;
        public bool allowSceneActivation { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal sealed class Load { public string name; public AsyncOperation op; }
        internal static readonly Queue<Load> pending = new Queue<Load>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static Scene GetActiveScene() => new Scene { handle = World.activeScene, name = World.activeSceneName };
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// The mode argument is ignored. Build destroys every root of the previous scene that was
        /// not kept, so an Additive load replaces the scene just as a Single load does, unlike
        /// Unity, which keeps the scenes already loaded.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (sceneName == null || !builders.ContainsKey(sceneName))
            {
                Out.Print("error", "Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var l = new Load { name = sceneName, op = new AsyncOperation() };
            pending.Enqueue(l);
            return l.op;
        }
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        internal static void LoadPending()
        {
            if (pending.Count == 0) return;
            var l = pending.Peek();
            if (!l.op.allowSceneActivation) { l.op.prog = 0.9f; return; }
            pending.Dequeue();
            Build(l.name);
            l.op.done = true;
        }

        // Builds a registered scene: roots in creation order, then the previous scene's roots that
        // DontDestroyOnLoad did not keep are destroyed, then every Awake/OnEnable in creation order.
        internal static void Build(string name)
        {
            if (!builders.TryGetValue(name, out var build)) { Out.Print("error", "Scene '" + name + "' is not registered"); return; }
            World.activeScene = ++World.lastHandle;
            World.activeSceneName = name;
            World.deferred = new List<MonoBehaviour>();
            try { build(); }
            catch (Exception e) { World.Report(e); }
            var list = World.deferred;
            World.deferred = null;
            foreach (var r in World.roots.ToArray())
                if (r.scene != World.Kept && r.scene != World.activeScene) World.DestroyNow(r);
            foreach (var mb in list)
                if (!mb.destroyed && mb.go.IsLive && mb.go.activeInHierarchy) World.Activate(mb);
        }
    }
}
