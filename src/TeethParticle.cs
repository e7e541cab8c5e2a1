/*
 * Shake effect that fades in over 0.1 s and shakes for 0.5 s. It starts fading out at 0.4 s
 * (fullTime minus FadeTime), so it is invisible as the shake ends and it returns to the pool.
 */
using UnityEngine;
using DG.Tweening;
using JacobGames.SuperInvoke;
public class TeethParticle : AbsParticlePool {

    public SpriteRenderer myRen;


    private float fullTime = 0.5f;
    float FadeTime = 0.1f;



    public override void DoPlay() {
        myRen.SetAlpha(0);

        myRen.DOFade(1, FadeTime).SetEase(Ease.Linear);
        myRen.DOFade(0, FadeTime).SetEase(Ease.Linear).SetDelay(fullTime - FadeTime);

        myTrf.DOShakePosition(fullTime, 1, 60, 90, false, true).OnComplete(() => {
            DisableObject();
        });
        }
    }
