/*
 * Item effect that appears fully opaque, rises one unit over one second while fading out, and
 * returns to the pool when the fade completes.
 */
using UnityEngine;
using DG.Tweening;
using JacobGames.SuperInvoke;
public class ItemUpParticle : AbsParticlePool {

    public SpriteRenderer myRen;


    private  float fullTime = 0.5f;
    float FadeTime = 0.1f;

    public override void DoPlay() {
        myObj.SetActive(true);
        myRen.SetAlpha(1);
        myTrf.DOMoveY(1, 1).SetRelative();
        myRen.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(DisableObject);
    }
}
