/*
 * A coin sprite that jumps to a random offset from where it was activated, then flies at a fixed
 * speed to the manager's coin UI transform. On arrival it returns to the pool and enlarges the
 * coin icon. Only the coin flagged as a text changer also animates the money text by plusValue.
 * The sorting layer is Default or UI+2 during the jump and always UI+2 during the flight.
 */
using UnityEngine;
using JacobGames.SuperInvoke;
using DG.Tweening;

public class CoinParticle : MonoBehaviour
{

    public CoinParticlePoolManager myPoolManager;
    public Transform myTrf;
    public GameObject myObj;
    public SpriteRenderer myRen;

    public Vector2 MinPosition = Vector2.one * -2f;
    public Vector2 MaxPosition = Vector2.one *  2f ;
    public float speed = 1;


    float flySpeed = 32;

    bool isTextChanger;
    int plusValue;

    /// <summary>
    /// isDefault picks the jump-phase sorting layer, and the two flags are stored because FlyTo's
    /// completion callback reads them much later.
    /// </summary>
    public void ActiveObject(Transform TargetPosition, bool isDefault = true, bool isTextChanger = false, int plusValue = 0)
    {
        if (isDefault)
            SetDefault();
        else
            SetUI();

        myObj.SetActive(true);

        var tempVec = TargetPosition.position;
        // z is zeroed so the sprite stays on the 2D plane whatever the target's depth.
        tempVec.z = 0;
        myTrf.position = tempVec;

        this.isTextChanger = isTextChanger;
        this.plusValue = plusValue;
    }

    public void DisableObject()
    {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }


    public void Jump()
    {

        // The int overload of Random.Range excludes its maximum, so jumpPower is 2, 3 or 4.
        float jumpPower = Random.Range(2, 5);
        Vector3 EndPoint = new Vector3(Random.Range(MinPosition.x, MaxPosition.x), Random.Range(MinPosition.y, MaxPosition.y), 0);

        // The distance from position to position plus EndPoint is just EndPoint's length. For
        // example, EndPoint (1.5, 2, 0) with jumpPower 3 and speed 1 gives (2.5 + 3) × 1 = 5.5
        // seconds.
        float moveTime = (Vector3.Distance(myTrf.position, myTrf.position + EndPoint) + jumpPower) * speed;
                                                      
        // SetRelative makes EndPoint an offset from the current position, which matches the
        // distance used for moveTime.
        myTrf.DOJump(EndPoint, jumpPower, 1, moveTime).SetRelative().SetEase(Ease.Linear).OnComplete(() => {
            FlyTo(myPoolManager.coinTrf);
        });
    }

    public void FlyTo(Transform targetTransform)
    {
        SetUI();
        var tempVec = targetTransform.position;
        tempVec.z = 0;

        // SetSpeedBased makes flySpeed a speed in units per second, so farther coins take longer.
        myTrf.DOMove(tempVec, flySpeed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() => {
            DisableObject();

            myPoolManager.coinImageSizer.SizeUp();
            if (isTextChanger)
            {
                Singleton<DataManager>.GetInstance.Money.ChangeTextAnimation(plusValue);
            }
        });
    }

    public void SetUI()
    {
        myRen.sortingLayerName = "UI+2";

    }

    public void SetDefault()
    {
        myRen.sortingLayerName = "Default";
    }
}
