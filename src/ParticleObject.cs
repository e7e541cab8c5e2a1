/*
 * Runs a pooled particle effect. The ActiveObject overloads position the object, optionally parent
 * or scale it, and play the particle system. For auto-disabling effects, Update waits until the
 * system stops and then returns the object to its ParticlePoolManager. DisableObject moves the
 * object back under the manager, hides it and pushes it. The sized overload also resets scale to
 * one and clears isSized.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class ParticleObject : MonoBehaviour
{
    public ParticlePoolManager myPoolManager;

    public ParticleSystem myParticle;
    public Transform myTrf;

    public GameObject myObj;
    /// <summary>
    /// While true, Update polls the particle system each frame and returns the object once it stops
    /// playing.
    /// </summary>
    bool isParticlePlaying;
    bool isPlay;
    /// <summary>
    /// Set only by the sized ActiveObject; it makes Update choose the DisableObject overload that
    /// resets scale.
    /// </summary>
    bool isSized;

    [Button]

    public void DoCach()
    {
        // The parent must hold a ParticlePoolManager, and this object registers itself as its
        // poolObject.
        myTrf = transform;
        myObj = gameObject;
        myParticle = GetComponent<ParticleSystem>();
        myPoolManager = myTrf.parent.GetComponent<ParticlePoolManager>();
        myPoolManager.poolObject = this;

    }


    private void Update()
    {
        if(isParticlePlaying)
        {
            if(!myParticle.isPlaying)
            {
                // An effect started at a size goes back with its scale reset.
                if (isSized)
                    DisableObject(1f);
                else
                    DisableObject();
            }
            
        }
    }
    public void ActiveObject()
    {
        isParticlePlaying = true;
        myObj.SetActive(true);
        myParticle.Play();
        isPlay = true;
    }
     
    public void ActiveObject(Vector3 Position, Transform parent = null, bool autoDisable = true)
    {
        // Passing false for autoDisable leaves the effect running until disabled manually.
        isParticlePlaying = autoDisable;
        if (parent != null)
        {
            // A null parent keeps the current parent, which is the manager after any
            // DisableObject.
            myTrf.parent = parent;
        }
        myTrf.position = Position;
        myObj.SetActive(true);
        myParticle.Play();
        isPlay = true;
    }
    public void ActiveObject(Vector3 Position, float size)
    {
        isParticlePlaying = true;
        myTrf.position = Position;
        myTrf.localScale = Vector3.one * size;
        isSized = true;
        myObj.SetActive(true);
        myParticle.Play();
        isPlay = true;
    }
    public void DisableObject()
    {
        myTrf.SetParent(myPoolManager.transform);
        isParticlePlaying = false;
        myObj.SetActive(false);
        myPoolManager.PushObject(this);
    }
    /// <summary>
    /// The argument only selects this overload; scale always goes back to one.
    /// </summary>
    public void DisableObject(float size)
    {
        myTrf.SetParent(myPoolManager.transform);
        myTrf.localScale = Vector3.one;
        isSized = false;
        isParticlePlaying = false;
        myObj.SetActive(false);
        myPoolManager.PushObject(this);
    }
}
