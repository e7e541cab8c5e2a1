/*
 * UI star for the title screen. DoFall shows it at a start anchor and moves it linearly to the end
 * over FallDur seconds, then hands it back to the TitlePanel pool and hides it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShootingStar : MonoBehaviour
{
  public TitlePanel myPoolManager;
  public RectTransform rectTransform;
  public float FallDur = 0.5f;
  public GameObject myObj;

  public void DisableObject()
  {
    myPoolManager.PushObject(this);
    myObj.SetActive(false);
  }

  public void DoFall(Vector3 StartPostion, Vector3 EndPosition)
  {
    myObj.SetActive(true);
    rectTransform.anchoredPosition = StartPostion;

    rectTransform.DOAnchorPos(EndPosition, FallDur).SetEase(Ease.Linear).
      OnComplete(DisableObject);
  }
}
