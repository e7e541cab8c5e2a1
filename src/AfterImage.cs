/*
 * Holds an after-image's pool manager, transform, object and sprite renderer references.
 */
using UnityEngine;

public class AfterImage : MonoBehaviour {

    public AfterImagePoolManager myPoolManager;
    public Transform myTrf;
    public GameObject myObj;
    public SpriteRenderer myRen;

}
