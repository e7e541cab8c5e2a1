// Stand-in for DOTween Pro's DOTweenAnimation (DG.Tweening): a component holding one tween that
// the scene configures (what to animate, end value, duration, delay, ease, loops). The tween is
// made at Start (or at the first DOPlay/DOPause), plays at once if autoPlay, and is paused and
// resumed by DOPause/DOPlay.
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public class DOTweenAnimation : MonoBehaviour {
        public enum AnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale, Fade, AnchorPos }

        public AnimationType animationType;
        public Vector3 endValueV3;       // Move, LocalMove, Rotate, LocalRotate, Scale, AnchorPos
        public float endValueFloat;      // Fade
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;            // -1: infinite
        public LoopType loopType = LoopType.Restart;
        public bool isRelative;
        public bool autoPlay = true;

        // Kept outside the component's fields so that an Instantiate'd copy makes its own tween.
        static readonly ConditionalWeakTable<DOTweenAnimation, Tween> tweens = new ConditionalWeakTable<DOTweenAnimation, Tween>();

        void Start() => GetTween();

        public void DOPlay() { var t = GetTween(); if (t != null) t.paused = false; }
        public void DOPause() { var t = GetTween(); if (t != null) t.paused = true; }

        void OnDestroy() { if (tweens.TryGetValue(this, out var t)) t.Kill(); }

        Tween GetTween() {
            if (tweens.TryGetValue(this, out var existing)) return existing;
            Tween t = Create();
            if (t == null) return null;
            t.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType);
            if (isRelative) t.SetRelative();
            t.paused = !autoPlay;
            tweens.AddOrUpdate(this, t);
            return t;
        }

        Tween Create() {
            Transform tr = transform;
            switch (animationType) {
                case AnimationType.Move: return tr.DOMove(endValueV3, duration);
                case AnimationType.LocalMove: return tr.DOLocalMove(endValueV3, duration);
                case AnimationType.Rotate: return tr.DORotate(endValueV3, duration);
                case AnimationType.LocalRotate: return tr.DOLocalRotate(endValueV3, duration);
                case AnimationType.Scale: return tr.DOScale(endValueV3, duration);
                case AnimationType.AnchorPos: return tr is RectTransform rt ? rt.DOAnchorPos(endValueV3, duration) : null;
                case AnimationType.Fade:
                    var img = GetComponent<Image>(); if (img != null) return img.DOFade(endValueFloat, duration);
                    var txt = GetComponent<Text>(); if (txt != null) return txt.DOFade(endValueFloat, duration);
                    var sr = GetComponent<SpriteRenderer>(); if (sr != null) return sr.DOFade(endValueFloat, duration);
                    var cg = GetComponent<CanvasGroup>(); if (cg != null) return cg.DOFade(endValueFloat, duration);
                    return null;
                default: return null;
            }
        }
    }
}
