/*
 * Reward popup for time-based goods. DoPlay pops in the light, the item at triple scale and the
 * text in a stagger, and shows the value in minutes. Fading out shrinks the parts, asks the panel
 * for the next item, returns this object to the pool and swipes back to baseRoom.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemBurningAnimator : ShopItemAnim
{
  public SwipePanels swipePanels;
  public SwipePanel baseRoom;
  public RectTransform lightTrf;
  public RectTransform ItemTrf;
  public RectTransform ExplainTrf;
  public Image mainImg;
  public Text explainText;

  public override void DoPlay()
  {
    BoxSetting();
  }

  public override void FadeOutDirDiaGoldBox()
  {
    lightTrf.DOScale(0, 0.3f).SetEase(Ease.InBack);
    ItemTrf.DOScale(0, 0.3f).SetDelay(0.1f).SetEase(Ease.InBack);
    ExplainTrf.DOScale(0, 0.3f).SetDelay(0.2f).SetEase(Ease.InBack).
    OnComplete(() =>
    {
      myPoolManager.CallNext();
      DisableObject();
      swipePanels.SetTargetDir(baseRoom);
    });
  }

  void BoxSetting()
  {
    lightTrf.DOKill();
    ItemTrf.DOKill();
    ExplainTrf.DOKill();
    lightTrf.gameObject.SetActive(true);
    ItemTrf.gameObject.SetActive(true);
    ExplainTrf.gameObject.SetActive(true);

    lightTrf.localScale = Vector2.zero;
    ItemTrf.localScale = Vector2.zero;
    ExplainTrf.localScale = Vector2.zero;
    lightTrf.DOScale(1, 0.3f).SetEase(Ease.OutBack);
    ItemTrf.DOScale(3, 0.3f).SetDelay(0.1f).SetEase(Ease.OutBack);
    ExplainTrf.DOScale(1, 0.3f).SetDelay(0.2f).SetEase(Ease.OutBack);
    // The value is divided by 60 and followed by the localized minute word. For example, 300 shows
    // "+ 5" and then that word.
    explainText.text = "+ " + myItemInformation.value / 60 + Singleton<LocaleManager>.GetInstance.GetValue("FText.Minute");
    mainImg.SetNativeSize();
  }
}
