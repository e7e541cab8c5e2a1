/*
 * Holds a target transform and renderer, a fixed array of after-images and a gap time value.
 */
using UnityEngine;
using JacobGames.SuperInvoke;
public class AfterImagePoolManager :MonoBehaviour {
    public Transform targetTrf;
    public SpriteRenderer targetRen;
    public AfterImage[] afterImages;

    float gapTime = 0.1f;
}
