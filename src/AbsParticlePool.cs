/*
 * Pooled effect base class: disabling returns the object to its pool manager and hides it, and
 * each subclass defines how DoPlay starts the effect.
 */
using JacobGames.SuperInvoke;
using UnityEngine;

public abstract class AbsParticlePool : MonoBehaviour {

    public AbsParticlePoolManager myPoolManager;
    public GameObject myObj;
    public Transform myTrf;

    public virtual void DisableObject() {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }

    public abstract void DoPlay();
}
