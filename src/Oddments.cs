/*
 * Holds an object's GameObject, Animator, Transform and SpriteRenderer references.
 */
using UnityEngine;

public class Oddments : MonoBehaviour {
    public GameObject myObj;
    public Animator myAnim;
    public Transform myTrf;
    public SpriteRenderer myRen;
}
