/*
 * Drives one sandbag made of several graphic levels, with the active level tracked in
 * mySandBagGraphic. A hit tilts the bag and springs it back, and each hit credits a training gauge
 * point to the hero at useHeroNumber. Level changes either switch instantly or drop the new level
 * in from three units above while lifting the old one out.
 */
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;

public class SandBag : MonoBehaviour
{
    public SandBagGraphic[] SandBagLevels;
    public SandBagGraphic mySandBagGraphic;
    public bool isUsing;

    [HideInInspector]
    public int SandBagNumber;
    public int useHeroNumber = -1;

    Vector3 plusPosition = Vector3.up * 3f;
    public void SandBagRot(Missile bubble)
    {
        // Missiles from any other hero leave the bag still and are not popped.
        if (useHeroNumber == bubble.myHeroNumber)
        {
            mySandBagGraphic.SetHit();
            // Running tweens are stopped first, so a new hit restarts the swing from the current
            // angle instead of fighting the return tween.
            transform.DOKill(false);
            // Speed-based at 64 degrees per second, so the -20 degree tilt takes about 0.31 s
            // before easing back to upright.
            transform.DORotate(Vector3.forward * -20f, 64f).SetSpeedBased().SetEase(Ease.OutQuad).OnComplete(() =>
            {
                mySandBagGraphic.SetIdle();
                transform.DORotate(Vector3.zero, 64f).SetSpeedBased().SetEase(Ease.InQuad);
            });
            bubble.BubblePop();
            DataManager.GetInstance.myHaveHeroes[useHeroNumber].myRoomHero.AddTrainingGagePoint();
        }
    }
    /// <summary>
    /// There is no owner check here, so useHeroNumber must already hold a valid hero index.
    /// </summary>
    public void SandBagRotMeele()
    {
        mySandBagGraphic.SetHit();
        transform.DOKill(false);
        transform.DORotate(Vector3.forward * -20f, 64f).SetSpeedBased().SetEase(Ease.OutQuad).OnComplete(() =>
        {
            mySandBagGraphic.SetIdle();
            transform.DORotate(Vector3.zero, 64f).SetSpeedBased().SetEase(Ease.InQuad);
        });
        DataManager.GetInstance.myHaveHeroes[useHeroNumber].myRoomHero.AddTrainingGagePoint();
    }
    public void SetSandBag(int index)
    {
        SandBagNumber = index;
        SandBagLevels[index].myGameObject.SetActive(true);
        mySandBagGraphic = SandBagLevels[index];
        if (index > 0)
        {
            // Only the level just below is hidden, so levels are expected to rise one step at a
            // time.
            DisableSandBag(index - 1);
        }
    }
    public void SetSandBagDir(int index)
    {

        SandBagNumber = index;
        SandBagLevels[index].myTrf.localPosition = plusPosition;
        SandBagLevels[index].myGameObject.SetActive(true);
        mySandBagGraphic = SandBagLevels[index];

        SandBagLevels[index].myTrf.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
        // Needs an index of at least 1 because it retires level index - 1; SetSandBagDirFirstOn
        // brings in a level without retiring one.
        DisableSandBagDir(index - 1);

    }
    public void SetSandBagDirFirstOn(int index)
    {
        SandBagNumber = index;
        SandBagLevels[index].myTrf.localPosition = plusPosition;
        SandBagLevels[index].myGameObject.SetActive(true);
        mySandBagGraphic = SandBagLevels[index];

        SandBagLevels[index].myTrf.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
    }
    public void DisableSandBag(int index)
    {
        SandBagLevels[index].myGameObject.SetActive(false);
    }
    public void DisableSandBagDir(int index)
    {
        // The old level rises to three units above and is deactivated only when that move
        // completes.
        SandBagLevels[index].myTrf.DOLocalMove(plusPosition, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            SandBagLevels[index].myGameObject.SetActive(false);
        });

    }
}
