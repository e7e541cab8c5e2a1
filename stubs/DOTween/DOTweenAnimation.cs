// Stand-in for DOTween Pro's DOTweenAnimation (DG.Tweening): a component that plays a tween set up in
// the editor. The scene's such tweens are decoration (nothing waits on them), so it keeps only
// whether its tween plays: from Start when autoPlay, then as DOPlay and DOPause say.
using UnityEngine;

namespace DG.Tweening {
    public class DOTweenAnimation : MonoBehaviour {
        public bool autoPlay = true;
        [System.NonSerialized] public bool isPlaying;

        void Start() { if (autoPlay) isPlaying = true; }
        public void DOPlay() { isPlaying = true; }
        public void DOPause() { isPlaying = false; }
    }
}
