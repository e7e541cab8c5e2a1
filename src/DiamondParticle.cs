/*
 * Animates a diamond pickup particle. ActiveObject places it at a start point with z cleared; Jump
 * or Jump2 then play a hop whose completion flies it to the manager's DiamondTrf. On arrival it
 * returns to the pool and pulses PumpTrf. If it was marked as the text changer, it also starts the
 * diamond text animation with plusValue.
 */
using UnityEngine;
using DG.Tweening;

public class DiamondParticle : MonoBehaviour
{  
    public DiamondParticlePoolManager myPoolManager;

    public Transform myTrf;
    public GameObject myObj;

    public SpriteRenderer myRen;
    public Vector2 MinPosition = Vector2.one * -2;
    public Vector2 MaxPosition = Vector2.one * 2;

    public float speed = 0.1f;
    
    float flySpeed = 32;
    
    /// <summary>
    /// Set on each activation; within a burst only the first particle gets true and the amount.
    /// </summary>
    bool isTextChanger;
    int plusValue;
    public void ActiveObject(Vector3 startPosition, bool isTextChanger = false, int plusValue = 0)
    {
        myObj.SetActive(true);
        Vector3 tmpPosi = startPosition;
        tmpPosi.z = 0;
        myTrf.position = tmpPosi;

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
        // This is the integer overload, so the hop height is 2, 3 or 4.
        float upValue = Random.Range(2, 5);
        Vector3 animationVector = new Vector3(Random.Range(MinPosition.x, MaxPosition.x), Random.Range(MinPosition.y, MaxPosition.y), 0);

        // Duration is offset length plus height, times speed; an offset of length 1 with height 3
        // and speed 0.1 lasts 0.4 s.
        float animationTime = ((Vector3.Distance(myTrf.position, myTrf.position + animationVector) + upValue) * speed);    
        myTrf.DOJump(animationVector, upValue, 1, animationTime).SetRelative().SetEase(Ease.Linear).OnStart(()=> { Singleton<SoundManager>.GetInstance.jewelSound.Play(); }).OnComplete(() => {

            FlyTo(myPoolManager.DiamondTrf);
        }
);

    }
    public void Jump2(float delay)
    {
        float upValue = 3;
        // A fixed upward hop of 1.5 units with a 3-unit arc, lasting (1.5 + 3) × 0.1 = 0.45 s at
        // the default speed.
        Vector3 animationVector = Vector3.up * upValue / 2;
        float animationTime = ((Vector3.Distance(myTrf.position, myTrf.position + animationVector) + upValue) * speed);
        myTrf.DOJump(animationVector, upValue, 1, animationTime).SetDelay(delay).SetRelative().SetEase(Ease.Linear).OnStart(() => { Singleton<SoundManager>.GetInstance.jewelSound.Play(); }).OnComplete(() => {

            FlyTo(myPoolManager.DiamondTrf);
        }
);
    }
    public void FlyTo(Transform targetTransform)
    {
        Vector3 targetPosition = targetTransform.position;
        targetPosition.z = 0;

        // SetSpeedBased makes flySpeed a rate of 32 units per second, so far particles take
        // longer.
        myTrf.DOMove(targetPosition, flySpeed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() => {

            DisableObject();
            myPoolManager.PumpTrf.SizeUp();
            if (isTextChanger)
            {
                Singleton<DataManager>.GetInstance.Diamond.ChangeTextAnimation(plusValue);
            }
    }
);
    }
}
