// Stand-in for DOTween (DG.Tweening): tweens on the stand-in engine's simulated clock.
// The core: enums and delegates, Tween/Tweener (delay, loops, ease, relative, speed-based,
// callbacks), the manager driven by UnityEngine.Engine.Ticked, and DOTween.To.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    /// <summary>
    /// Only six eases exist in this stub, while DOTween's Ease has many more, such as InOutSine or
    /// InElastic.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InBack, OutBack, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    /// <summary>
    /// None is the only value here, so DOText cannot scramble, while DOTween also offers modes such
    /// as All, Uppercase and Numerals.
    /// </summary>
    public enum ScrambleMode { None }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween {
        internal object target;
        internal float duration, delayLeft, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, speedBased, ignoreTimeScale, paused, started, completed, active = true;
        internal TweenCallback onStart, onUpdate, onComplete, onKill;
        // startup(isRelative) captures the start values once the delay is over and returns the
        // distance that a speed-based tween covers; apply(easedProgress) sets the target.
        internal Func<bool, float> startup;
        internal Action<float> apply;

        internal Tween(object target, float duration, Func<bool, float> startup, Action<float> apply) {
            this.target = target; this.duration = duration; this.startup = startup; this.apply = apply;
            TweenManager.Add(this);
        }

        internal void Update() {
            if (!active || paused) return;
            if (target is UnityEngine.Object uo && uo == null) { Despawn(); return; }
            float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (delayLeft > 0) { delayLeft -= dt; if (delayLeft > 0) return; dt = -delayLeft; delayLeft = 0; }
            if (!started && !Startup()) return;
            elapsed += dt;
            if (duration <= 0) {
                if (loops >= 0) { Finish(); return; }
                Goto(1f, 0); if (active) Call(onUpdate); return;
            }
            while (elapsed >= duration) {
                if (loops >= 0 && completedLoops + 1 >= loops) { Finish(); return; }
                elapsed -= duration; completedLoops++;
            }
            Goto(elapsed / duration, completedLoops);
            if (active) Call(onUpdate);
        }

        bool Startup() {
            started = true;
            try {
                float distance = startup(relative);
                if (speedBased) duration = duration > 0 ? distance / duration : 0;
            } catch (Exception e) { Warn(e); Despawn(); return false; }
            Call(onStart);
            return active;
        }

        void Goto(float t, int loopIndex) {
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) t = 1 - t;
            try { apply(Eases.Evaluate(ease, t)); } catch (Exception e) { Warn(e); Despawn(); }
        }

        // Sends the tween to its end (the last loop's end), fires OnUpdate, OnComplete, then kills it.
        internal void Finish() {
            if (!active || loops < 0) return;
            if (!started && !Startup()) return;
            Goto(1f, loops - 1);
            if (!active) return;
            completed = true;
            Call(onUpdate); Call(onComplete);
            DoKill();
        }

        internal void DoKill() {
            if (!active) return;
            Despawn();
            Call(onKill);
        }

        internal void Despawn() { active = false; TweenManager.Remove(this); }

        void Call(TweenCallback cb) {
            if (cb == null) return;
            try { cb(); } catch (Exception e) { Warn(e); }
        }

        // As DOTween's safe mode does, an error in a callback or setter does not stop the other
        // tweens; it is logged (and kept in Engine.Exceptions, like the game's other errors).
        static void Warn(Exception e) => Debug.LogException(e);
    }

    public class Tweener : Tween {
        internal Tweener(object target, float duration, Func<bool, float> startup, Action<float> apply)
            : base(target, duration, startup, apply) { }

        static float Snap(float v, bool snap) => snap ? (float)Math.Round(v) : v;

        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration, bool snap = false) {
            float s = 0, e = end;
            return new Tweener(target, duration, rel => { s = get(); e = rel ? s + end : end; return Math.Abs(e - s); },
                p => set(Snap(s + (e - s) * p, snap)));
        }

        internal static Tweener Vec3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snap = false) {
            Vector3 s = default, e = end;
            return new Tweener(target, duration, rel => { s = get(); e = rel ? s + end : end; return (e - s).magnitude; },
                p => { Vector3 v = s + (e - s) * p; set(new Vector3(Snap(v.x, snap), Snap(v.y, snap), Snap(v.z, snap))); });
        }

        internal static Tweener Vec2(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration, bool snap = false) {
            Vector2 s = default, e = end;
            return new Tweener(target, duration, rel => { s = get(); e = rel ? s + end : end; return (e - s).magnitude; },
                p => { Vector2 v = s + (e - s) * p; set(new Vector2(Snap(v.x, snap), Snap(v.y, snap))); });
        }
    }

    internal static class TweenManager {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager() {
            Engine.Ticked += Tick;
            Engine.Resetting += () => { foreach (var t in tweens) t.active = false; tweens.Clear(); };
        }

        internal static void Add(Tween t) => tweens.Add(t);
        internal static void Remove(Tween t) => tweens.Remove(t);
        internal static List<Tween> All => tweens;

        // Tweens created during a tick (in a callback) start on the next one.
        static void Tick() {
            foreach (var t in tweens.ToArray()) t.Update();
        }
    }

    internal static class Eases {
        internal static float Evaluate(Ease ease, float t) {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            const float s = 1.70158f;
            switch (ease) {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return -t * (t - 2); // OutQuad, DOTween's default ease
            }
        }
    }

    public static class DOTween {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Float(null, () => getter(), v => setter(v), endValue, duration);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) {
            float s = 0, e = endValue;
            return new Tweener(null, duration, rel => { s = getter(); e = rel ? s + endValue : endValue; return Math.Abs(e - s); },
                p => setter((int)Math.Round(s + (e - s) * p)));
        }
    }
}
