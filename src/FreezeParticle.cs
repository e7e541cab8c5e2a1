/*
 * Freeze effect whose DisableObject only plays "OffFreeze" and does not pool the object. PushThis,
 * which returns the object to the pool and hides it, must be called separately, or the object
 * never returns.
 */
using UnityEngine;
using DG.Tweening;
using JacobGames.SuperInvoke;
public class FreezeParticle : AbsParticlePool {

    public Animator myAnim;


    private  float fullTime = 0.5f;
    float FadeTime = 0.1f;

    public override void DoPlay() {
        myObj.SetActive(true);
        myAnim.Play("OnFreeze");
    }

    public override void DisableObject() {
        myAnim.Play("OffFreeze");
    }

    public void PushThis() {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
}
