/*
 * Pooled raindrop that falls by PlusPosition over dur seconds, then shifts by a fixed offset and
 * plays its Particle animation; DisableObject resets it to Idle and returns it to myPoolManager.
 */
using DG.Tweening;
using UnityEngine;

public class RainParticlePool : MonoBehaviour
{
    public RainParticlePoolManager myPoolManager;
    public Transform myTrf;
    public GameObject myObj;
    public Animator myAnimator;
    public Vector3 PlusPosition;
    Vector3 beParticlePosition = new Vector3(-0.523f,-0.102f);
    public float dur;

    public void DoFall(Vector3 StartPosition)
    {
        myObj.SetActive(true);
        myTrf.position = StartPosition;
        // The move is relative to StartPosition and runs at constant speed.
        myTrf.DOMove(PlusPosition,dur).SetEase(Ease.Linear).SetRelative().OnComplete(()=>{
            myTrf.position += beParticlePosition;
            myAnimator.Play("Particle");
        });
    }

    public void DisableObject()
    {
        myAnimator.Play("Idle");
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
}
