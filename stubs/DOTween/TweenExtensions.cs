// Stand-in for DOTween (DG.Tweening): the settings chained on a tween (TweenSettingsExtensions)
// and the controls called on one (TweenExtensions), WaitForCompletion included.
using UnityEngine;

namespace DG.Tweening {
    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && !t.started) t.delayLeft = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween {
            if (t != null && !t.started) { t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops; t.loopType = loopType; }
            return t;
        }
        public static T SetRelative<T>(this T t) where T : Tween { if (t != null && !t.started) t.relative = true; return t; }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { if (t != null && !t.started) t.speedBased = isSpeedBased; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.ignoreTimeScale = isIndependentUpdate; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }
    }

    public static class TweenExtensions {
        /// <summary>Sends the tween to its end and completes it (no effect with infinite loops).</summary>
        public static void Complete(this Tween t) { if (t != null) t.Finish(); }

        public static void Kill(this Tween t, bool complete = false) {
            if (t == null) return;
            if (complete) t.Finish();
            t.DoKill();
        }

        /// <summary>True while the tween is alive and not paused (its delay counts as playing).</summary>
        public static bool IsPlaying(this Tween t) => t != null && t.active && !t.paused && !t.completed;

        /// <summary>A yield instruction that waits until the tween completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new WaitForTween(t);

        sealed class WaitForTween : CustomYieldInstruction {
            readonly Tween tween;
            public WaitForTween(Tween t) { tween = t; }
            public override bool keepWaiting => tween != null && tween.active && !tween.completed;
        }
    }
}
