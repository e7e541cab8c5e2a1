/*
 * Plays a pooled flight effect when a pet is bought. A copy that uses the pet's animator
 * controller flies from a UI icon to the pet. The real pet stays hidden until the copy arrives;
 * then the copy hides itself and goes back to its pool.
 */
using UnityEngine;
using DG.Tweening;
public class PetBuyAnimation : MonoBehaviour
{
    public PetBuyAnimationPoolManager petBuyAnimationPoolManager;
    public GameObject myObj;
    public Transform myTrf;
    public Animator myAnim;
    public SpriteRenderer myRen;
    public void DisableObject()
    {
        myObj.SetActive(false);
        petBuyAnimationPoolManager.PushObject(this);
    }
    public void Dofly(Transform icon, RoomPet targetPet)
    {
        myAnim.runtimeAnimatorController = targetPet.birdBodyTrf.GetComponent<Animator>().runtimeAnimatorController;
        myObj.SetActive(true);
        Vector3 iconV3 = icon.transform.position.GetV3Z0();
        targetPet.myObj.SetActive(false);
        myTrf.position = iconV3;
        // One second of delay, then one second of linear movement.
        myTrf.DOMove(targetPet.myTrf.position, 1).SetDelay(1).SetEase(Ease.Linear).OnComplete(() =>
        {
            targetPet.myObj.SetActive(true);
            DisableObject();
        });
    }
}
