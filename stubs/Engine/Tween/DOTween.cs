// Stand-in for DOTween (DG.Tweening): the tweens the game starts really move their values, frame by frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InBack, OutBack }

    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// One running tween. Its value is a Vector3 read and written through delegates (floats use x).
    /// Start values are read when the tween starts (the frame it is made, or when its delay ends).
    /// </summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 startValue, endValue;
        internal float durationArg, duration, delay, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased, autoKill = true, playing = true, started, complete, killed;
        internal TweenCallback onComplete;

        /// <summary>Stops the tween; with complete, jumps to the end and calls OnComplete first.</summary>
        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && !this.complete) { if (!started) Capture(); Apply(LoopEndsForward() ? 1f : 0f); Finish(); }
            killed = true;
        }

        internal void Capture()
        {
            started = true;
            startValue = getter();
            ComputeDuration();
        }

        /// <summary>Speed-based: the duration argument is units per second over the distance to go.</summary>
        internal void ComputeDuration()
        {
            duration = durationArg;
            if (!speedBased) return;
            float dx = endValue.x - startValue.x, dy = endValue.y - startValue.y, dz = endValue.z - startValue.z;
            duration = durationArg > 0f ? (float)Math.Sqrt(dx * dx + dy * dy + dz * dz) / durationArg : 0f;
        }

        bool LoopEndsForward() { return !(loopType == LoopType.Yoyo && completedLoops % 2 == 1); }

        internal void Apply(float t)
        {
            float e = Eval(t);
            setter(new Vector3(startValue.x + (endValue.x - startValue.x) * e,
                               startValue.y + (endValue.y - startValue.y) * e,
                               startValue.z + (endValue.z - startValue.z) * e));
        }

        float Eval(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                default: return t * (2f - t);
            }
        }

        void Finish()
        {
            complete = true;
            playing = false;
            if (autoKill) killed = true;
            if (onComplete != null) onComplete();
        }

        /// <summary>Moves the tween on by dt seconds; returns false once it is killed (auto-killed when finished).</summary>
        internal bool Tick(float dt)
        {
            if (killed) return false;
            if (target == null) { killed = true; return false; }
            if (complete) return true; // a finished tween that is not auto-killed stays until killed, as in DOTween
            if (!playing) return true;
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return true;
                dt = -delay; delay = 0f; started = false;
            }
            if (!started) Capture();
            elapsed += dt;
            for (int guard = 0; elapsed >= duration && guard < 1000; guard++)
            {
                bool forward = LoopEndsForward();
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Apply(forward ? 1f : 0f);
                    Finish();
                    return !killed;
                }
                elapsed -= duration;
                if (duration <= 0f) { elapsed = 0f; break; }
            }
            float p = duration > 0f ? elapsed / duration : 1f;
            Apply(LoopEndsForward() ? p : 1f - p);
            return true;
        }
    }

    public class Tweener : Tween { }

    /// <summary>The list of live tweens, advanced by a hidden "[DOTween]" object each frame by Time.deltaTime.</summary>
    public static class DOTween
    {
        static readonly List<Tween> live = new List<Tween>();
        static TweenRunner runner;

        internal static Tweener Make(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            var t = new Tweener { target = target, getter = get, setter = set, endValue = end, durationArg = duration };
            if (runner == null) // first tween, or the world was reset: start a fresh list and runner
            {
                live.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            t.Capture();
            live.Add(t);
            return t;
        }

        internal static void Tick(float dt)
        {
            foreach (var t in live.ToArray())
                if (!t.Tick(dt)) live.Remove(t);
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Tick(Time.deltaTime); }
    }

    /// <summary>Chained settings; each returns the same tween.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween { t.autoKill = autoKill; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>The duration given becomes units per second (worked out when the tween starts).</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            t.speedBased = isSpeedBased;
            t.ComputeDuration();
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
    }

    /// <summary>The shortcuts the game calls on Transform, Image and Text.</summary>
    public static class ShortcutExtensions
    {
        static Vector3 X(float v) { return new Vector3(v, 0f, 0f); }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            return DOTween.Make(t, () => t.localScale, v => t.localScale = v, end, duration);
        }

        public static Tweener DOScale(this Transform t, float end, float duration)
        {
            return t.DOScale(new Vector3(end, end, end), duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false)
        {
            return DOTween.Make(t, () => t.localPosition, v => t.localPosition = v, end, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false)
        {
            return DOTween.Make(t, () => X(t.localPosition.x),
                v => { var p = t.localPosition; p.x = v.x; t.localPosition = p; }, X(end), duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false)
        {
            return DOTween.Make(t, () => X(t.localPosition.y),
                v => { var p = t.localPosition; p.y = v.x; t.localPosition = p; }, X(end), duration);
        }

        /// <summary>Image.DOFade and Text.DOFade: color.a moves to the given alpha.</summary>
        public static Tweener DOFade(this Graphic g, float end, float duration)
        {
            return DOTween.Make(g, () => X(g.color.a),
                v => { var c = g.color; c.a = v.x; g.color = c; }, X(end), duration);
        }
    }
}
