/*
 * Checks with a type test whether a component is, or derives from, T.
 */
using UnityEngine;
namespace DG.Tweening {
    public static class DOTweenAnimationExtensions {
        public static bool IsSameOrSubclassOf<T>(this Component t) {
            return t is T;
        }
    }
}
