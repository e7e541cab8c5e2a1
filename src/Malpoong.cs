/*
 * Shows and hides an object, playing the Open and Close animator states when an animator is
 * assigned; isMalpoongOn records the requested state.
 */
using UnityEngine;

public class Malpoong : MonoBehaviour
{
    public Animator myAnim;
    public MalpoongText myMalpoongText;
    public bool isMalpoongOn;
    public void OnMalpoong()
    {
        isMalpoongOn = true;
        gameObject.SetActive(true);
        if (myAnim != null)
            myAnim.Play("Open");
    }
    public void OffMalpoong()
    {
        isMalpoongOn = false;
        if (myAnim != null)
            myAnim.Play("Close");
        else
            ObjectDisable();
    }

    public void ObjectDisable()
    {
        // The flag check means a call made after OnMalpoong reopened the object leaves it visible,
        // and resetting to Idle lets the next open start from rest.
        if (!isMalpoongOn)
        {
            if (myAnim != null)
                myAnim.Play("Idle");
            gameObject.SetActive(false);
        }
    }
}
