/*
 * Plays a looping animation on a sprite: it drops, fades out, then resets and repeats until DoOff
 * is called.
 */
using UnityEngine;
using DG.Tweening;
public class DrainedIcon : MonoBehaviour
{
    public GameObject myObj;
    public SpriteRenderer myRen;
    public Transform myTrf;

    private float doTime = 0.5f;

    public void DoOn()
    {
        myObj.SetActive(true);
        // Killing the running tweens first keeps repeated calls from stacking animations.
        myRen.DOKill();
        myTrf.DOKill();

        myRen.SetAlpha(1);
        myTrf.localPosition = new Vector2(0, 0);

        // Each cycle takes about 1 second: 0.5 s to drop and 0.5 s to fade. Then DoOn restarts it
        // from full alpha at the origin.
        myTrf.DOLocalMoveY(-0.5f, doTime).SetEase(Ease.InQuad).OnComplete(() =>
        {
            myRen.DOFade(0, doTime).OnComplete(() =>
            {
                DoOn();
            });
        });
    }

    public void DoOff()
    {
        // Killing the tweens stops the loop, because the restart only runs when a fade completes.
        myRen.DOKill();
        myTrf.DOKill();
        myObj.SetActive(false);
    }
}
