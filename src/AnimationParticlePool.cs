/*
 * Effect that is placed at a target's position and plays its "Particle" state. DisableObject
 * resets it to "Idle" before returning it to the pool and hiding it, so the next activation starts
 * from a clean state.
 */
using UnityEngine;

public class AnimationParticlePool : MonoBehaviour {

    public AnimationParticlePoolManager myPoolManager;
    public Transform myTrf;
    public GameObject myObj;
    public Animator myAnimator;

    public void ActiveObject(Transform TargetPosition) {
        myObj.SetActive(true);
        myTrf.position = TargetPosition.position;
        myAnimator.Play("Particle");
    }

    public void DisableObject() {
        myAnimator.Play("Idle");
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }

}
