using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A tutorial cursor with two modes. Touch mode uses the Animator; drag mode runs a
/// sprite-and-tween loop.
/// </summary>
public class TutorialCursor : MonoBehaviour
{
    public GameObject myObj;
    public Transform myTrf;
    public Animator myAnim; //strong Touch
    public SpriteRenderer myRen; //drag
    
    public Sprite upSprite;
    public Sprite downSprite;
    
    Coroutine dragCor;
    public void TouchCursorOn(Vector3 targetPostion)
    {
        // The drag loop and its tweens are stopped, and the alpha is restored because the drag
        // loop fades it to 0.
        if (dragCor != null) StopCoroutine(dragCor);
        myRen.DOKill();
        myTrf.DOKill();
        myRen.SetAlpha(1);
        myAnim.enabled = true;
        myObj.SetActive(true);
        myTrf.position = targetPostion;
    }
    public void CursorOff()
    {
        myObj.SetActive(false);
    }
    private void OnDisable()
    {
        // The drag loop runs forever, so it ends here, on a new drag or on touch mode.
        if (dragCor != null) StopCoroutine(dragCor);
    }

    //드래그 모드
    public void DragCursorOn(Vector3 StartPosition,Vector3 EndPosition)
    {
        myObj.SetActive(true);
        myAnim.enabled = false;
        // An earlier drag loop and its tweens are stopped, so only one loop drives the cursor.
        if (dragCor != null) StopCoroutine(dragCor);
        myRen.DOKill();
        myTrf.DOKill();
        dragCor=StartCoroutine(DragCursorAnim( StartPosition, EndPosition));
    }
    /// <summary>
    /// Each cycle runs 0.3 s up, 0.5 s pressed, a 1 s move and a 0.5 s fade, 2.3 s in all, then
    /// repeats.
    /// </summary>
    IEnumerator DragCursorAnim(Vector3 StartPosition,Vector3 EndPosition)
    {
        while (true)
        {
            myTrf.position = StartPosition;
            myRen.SetAlpha(1);
            myRen.sprite = upSprite;
            yield return new WaitForSeconds(0.3f);
            myRen.sprite = downSprite;
            yield return new WaitForSeconds(0.5f);
            yield return myTrf.DOMove(EndPosition, 1f).WaitForCompletion();
            myRen.sprite = upSprite;
            yield return myRen.DOFade(0, 0.5f).SetEase(Ease.Linear).WaitForCompletion();
        }
    }
    public void DragCursorOn(Transform StartTrf, Vector3 EndPosition)
    {
        myObj.SetActive(true);
        myAnim.enabled = false;
        if (dragCor != null) StopCoroutine(dragCor);
        myRen.DOKill();
        myTrf.DOKill();
        dragCor = StartCoroutine(DragCursorAnim(StartTrf, EndPosition));
    }
    IEnumerator DragCursorAnim(Transform StartTrf, Vector3 EndPosition)
    {
        while (true)
        {
            // The start position is read from the transform on every cycle, so the cursor follows
            // a moving start point.
            myTrf.position = StartTrf.position;
            myRen.SetAlpha(1);
            myRen.sprite = upSprite;
            yield return new WaitForSeconds(0.3f);
            myRen.sprite = downSprite;
            yield return new WaitForSeconds(0.5f);
            yield return myTrf.DOMove(EndPosition, 1f).WaitForCompletion();
            myRen.sprite = upSprite;
            yield return myRen.DOFade(0, 0.5f).SetEase(Ease.Linear).WaitForCompletion();
        }
    }
}
