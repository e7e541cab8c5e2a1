/*
 * Animated effect that follows a target and retires in two steps. ActiveObject sets State to 0 and
 * attaches the effect to the target. DisableObject only sets State to 1, while DisableObjectinst
 * resets State, returns the effect to the pool and hides it.
 */
using UnityEngine;

public class AnimationParticle2Pool : MonoBehaviour {

    public AnimationParticle2PoolManager myPoolManager;
    public Transform myTrf;
    public GameObject myObj;
    public Animator myAnimator;

    public void ActiveObject(Transform TargetPosition) {

        myObj.SetActive(true);
        myAnimator.SetInteger("State", 0);
        // Parenting to the target makes the effect move with it, and the next line snaps it onto
        // the target's position.
        myTrf.SetParent(TargetPosition);

        myTrf.position = TargetPosition.position;

    }

    public void DisableObject() {

        myAnimator.SetInteger("State", 1);

    }
    public void DisableObjectinst() {              //End Animation에 연결
        myAnimator.SetInteger("State", 0);
        myPoolManager.PushObject(this);

        myObj.SetActive(false);

    }
}
