/*
 * A warp effect that stands in for a target object. DoWarp2 and GoWarp tint it, move it onto the
 * target, hide the target, play an animation and the warp sound. BeHero2 shows the target again,
 * returns the effect to its pool and activates any extra objects the warp call stored. It then
 * clears them so a later BeHero2 does not show them again.
 */
using UnityEngine;
using DG.Tweening;

public class HeroWarp : MonoBehaviour
{
 
    public Transform myTrf;
    public Animator myAnim;
    Transform target;  

    public HeroWarpManager myPoolManager;
    public GameObject myObj;
   
    public SpriteRenderer myRen;
    public void DisableObject()
    {
        // Without a manager the effect is only hidden, not pooled.
        if(myPoolManager != null)
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
    GameObject tmpObj;
    GameObject tmpObj2;
    public void DoWarp2(Transform iTarget,Color color ,GameObject tmp = null, GameObject tmp2 = null)
    {
        myRen.color = color;
        target = iTarget;

        myTrf.position = iTarget.position;
        myObj.SetActive(true);        
        // The target stays hidden until BeHero2 runs.
        target.gameObject.SetActive(false);
        myAnim.Play("Warp");

        tmpObj = tmp;
        tmpObj2 = tmp2;
        Singleton<SoundManager>.GetInstance.warpSound.Play();
    }

    public void BeHero2()
    {
        target.gameObject.SetActive(true);

        myAnim.Play("Idle");
        DisableObject();
        // Optional objects passed to the warp call appear only when the hero reappears.
        if (tmpObj != null)
        {
            tmpObj.SetActive(true);
            tmpObj = null;
        }
        if (tmpObj2 != null)
        {
            tmpObj2.SetActive(true);
            tmpObj2 = null;
        }
    }

    public void GoWarp(Transform iTarget, Color color, GameObject tmp = null)
    {
        Singleton<SoundManager>.GetInstance.warpSound.Play();
        myRen.color = color;
        target = iTarget;

        myTrf.position = iTarget.position;
        myObj.SetActive(true);
        target.gameObject.SetActive(false);
        myAnim.Play("GoWarp");
        tmpObj = tmp;
    }
}
