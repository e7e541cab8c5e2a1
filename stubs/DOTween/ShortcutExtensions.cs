// Stand-in for DOTween (DG.Tweening): the DOxxx shortcuts on engine objects (Transform,
// RectTransform, Image, Text, TMP_Text, SpriteRenderer, CanvasGroup, AudioSource, Camera) and
// DOKill on any component. Each tween's target is the object it was called on.
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public static class ShortcutExtensions {
        /// <summary>
        /// A fixed seed makes every run draw the same shake directions, unlike DOTween, which draws
        /// them from Unity's Random.
        /// </summary>
        static readonly System.Random rng = new System.Random(12345);

        // Transform: world/local position, scale, rotation.
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Tweener.Vec3(t, () => t.position, v => t.position = v, endValue, duration, snapping);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            Tweener.Float(t, () => t.position.x, x => { var p = t.position; p.x = x; t.position = p; }, endValue, duration, snapping);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Tweener.Float(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, endValue, duration, snapping);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Tweener.Vec3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Tweener.Float(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration, snapping);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Tweener.Vec3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
            Tweener.Float(t, () => t.localScale.x, x => { var s = t.localScale; s.x = x; t.localScale = s; }, endValue, duration);
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, mode);
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, mode);

        // Euler angles: Fast turns each axis the short way; FastBeyond360 goes the whole way.
        static Tweener Rotate(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, RotateMode mode) {
            Vector3 s = default, e = end;
            return new Tweener(t, duration, rel => {
                s = get();
                if (rel) e = s + end;
                else if (mode == RotateMode.FastBeyond360) e = end;
                else e = new Vector3(s.x + DeltaAngle(s.x, end.x), s.y + DeltaAngle(s.y, end.y), s.z + DeltaAngle(s.z, end.z));
                return (e - s).magnitude;
            }, p => set(s + (e - s) * p));
        }

        static float DeltaAngle(float from, float to) {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        /// <summary>Jumps along numJumps arcs of height jumpPower to the end position (world space).</summary>
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) {
            Vector3 s = default, e = endValue;
            int jumps = Math.Max(1, numJumps);
            // A single Tweener does the whole move, adding a parabola of height jumpPower for each
            // jump, whereas DOTween's DOJump builds and returns a Sequence.
            return new Tweener(t, duration, rel => { s = t.position; e = rel ? s + endValue : endValue; return (e - s).magnitude; }, p => {
                Vector3 v = s + (e - s) * p;
                float phase = Math.Clamp(p, 0f, 1f) * jumps, f = phase - (float)Math.Floor(phase);
                v.y += jumpPower * 4f * f * (1f - f);
                if (snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
                t.position = v;
            });
        }

        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            Shake(t, () => t.position, v => t.position = v, duration, strength, vibrato, randomness, snapping, fadeOut);

        // RectTransform: anchored position and size.
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
            Tweener.Vec2(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, snapping);
        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false) =>
            Tweener.Float(t, () => t.anchoredPosition.x, x => { var p = t.anchoredPosition; p.x = x; t.anchoredPosition = p; }, endValue, duration, snapping);
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false) =>
            Tweener.Float(t, () => t.anchoredPosition.y, y => { var p = t.anchoredPosition; p.y = y; t.anchoredPosition = p; }, endValue, duration, snapping);
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
            Tweener.Vec2(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration, snapping);
        public static Tweener DOShakeAnchorPos(this RectTransform t, float duration, float strength = 100f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            Shake(t, () => t.anchoredPosition, v => t.anchoredPosition = v, duration, strength, vibrato, randomness, snapping, fadeOut);

        // Shakes in the XY plane around the start position (vibrato shakes a second, each turning
        // about 180 degrees give or take randomness), ending back on it. Linear by default.
        static Tweener Shake(object target, Func<Vector3> get, Action<Vector3> set, float duration, float strength,
            int vibrato, float randomness, bool snapping, bool fadeOut) {
            Vector3 s = default;
            Vector3[] pts = null;
            var tw = new Tweener(target, duration, rel => {
                s = get();
                int n = Math.Max(2, (int)(Math.Max(1, vibrato) * duration));
                pts = new Vector3[n + 1];
                double angle = rng.NextDouble() * 360.0;
                for (int i = 1; i < n; i++) {
                    angle += 180.0 + (rng.NextDouble() * 2 - 1) * randomness;
                    float mag = strength * (fadeOut ? 1f - (float)i / n : 1f), rad = (float)(angle * Math.PI / 180.0);
                    pts[i] = new Vector3((float)Math.Cos(rad) * mag, (float)Math.Sin(rad) * mag, 0);
                }
                return 0;
            }, p => {
                float f = Math.Clamp(p, 0f, 1f) * (pts.Length - 1);
                int i = Math.Min((int)f, pts.Length - 2);
                Vector3 v = s + pts[i] + (pts[i + 1] - pts[i]) * (f - i);
                if (snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
                set(v);
            });
            tw.ease = Ease.Linear;
            return tw;
        }

        // Fades (alpha only) and fills.
        public static Tweener DOFade(this Image g, float endValue, float duration) =>
            Tweener.Float(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration);
        public static Tweener DOFade(this Text g, float endValue, float duration) =>
            Tweener.Float(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration);
        public static Tweener DOFade(this TMP_Text g, float endValue, float duration) =>
            Tweener.Float(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration);
        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            Tweener.Float(r, () => r.color.a, a => { var c = r.color; c.a = a; r.color = c; }, endValue, duration);
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
            Tweener.Float(g, () => g.alpha, a => g.alpha = a, endValue, duration);
        public static Tweener DOFade(this AudioSource a, float endValue, float duration) =>
            Tweener.Float(a, () => a.volume, v => a.volume = v, endValue, duration);
        public static Tweener DOFillAmount(this Image img, float endValue, float duration) =>
            Tweener.Float(img, () => img.fillAmount, v => img.fillAmount = Math.Clamp(v, 0f, 1f), endValue, duration);
        public static Tweener DOOrthoSize(this Camera cam, float endValue, float duration) =>
            Tweener.Float(cam, () => cam.orthographicSize, v => cam.orthographicSize = v, endValue, duration);

        /// <summary>
        /// Types endValue into the text progressively, over the start text. With rich text a tag
        /// appears whole and does not count as a character; speed-based means characters a second.
        /// </summary>
        public static Tweener DOText(this Text text, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) {
            string s = "", e = endValue ?? "";
            var visible = new List<int>(); // index in e just after each visible character
            for (int i = 0; i < e.Length; i++) {
                if (richTextEnabled && e[i] == '<') { int close = e.IndexOf('>', i); if (close > 0) { i = close; continue; } }
                visible.Add(i + 1);
            }
            return new Tweener(text, duration, rel => { s = text.text ?? ""; return visible.Count; }, p => {
                if (p >= 1f) { text.text = e; return; }
                int n = (int)Math.Round(Math.Max(0f, p) * visible.Count);
                int len = n == 0 ? 0 : visible[n - 1];
                text.text = e.Substring(0, len) + (s.Length > len ? s.Substring(len) : "");
            });
        }

        /// <summary>Kills the tweens whose target is this object (completing them first if asked).</summary>
        public static int DOKill(this Component target, bool complete = false) {
            int n = 0;
            foreach (var t in TweenManager.All.ToArray())
                if (ReferenceEquals(t.target, target) && t.active) { TweenExtensions.Kill(t, complete); n++; }
            return n;
        }
    }
}
