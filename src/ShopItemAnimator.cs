/*
 * Reward popup for gold and diamond goods. DoPlay picks the gold or diamond setup, which pops in
 * the light, item and explanation parts one after another and fills in the sprites and amount
 * text. On fade-out the parts shrink in the same staggered order and a coin or diamond burst
 * starts at the item. When the last tween ends, the panel is asked for the next item and this one
 * goes back to the pool.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemAnimator : ShopItemAnim
{
  public HorizontalLayoutGroup layoutGroup;

  public RectTransform lightTrf;
  public RectTransform ItemTrf;
  public RectTransform ExplainTrf;
  public Image boxImg;
  public Sprite goldBoxSprite;
  public Sprite diaBoxSprite;

  public Image resImage;
  public Text explainText;
  public Sprite goldIcon;
  public Sprite diamondIcon;

  public override void DoPlay()
  {
    // Goods kinds other than Gold and Dia run no setup, so the parts keep whatever state they had.
    switch (myItemInformation.goodsEnum)
    {
      case GoodsEnum.Gold:
        GoldBoxOnDir();
        break;
      case GoodsEnum.Dia:
        DiaBoxOnDir();
        break;
    }
  }

  public override void FadeOutDirDiaGoldBox()
  {
    lightTrf.DOScale(0, 0.3f).SetEase(Ease.InBack);
    ItemTrf.DOScale(0, 0.3f).SetDelay(0.1f).SetEase(Ease.InBack);
    // The callback sits on the last tween, which ends after 0.2 s delay plus 0.3 s, so it runs
    // only after all three parts have shrunk.
    ExplainTrf.DOScale(0, 0.3f).SetDelay(0.2f).SetEase(Ease.InBack).
    OnComplete(() =>
    {
      myPoolManager.CallNext();
      DisableObject();
    });

    switch (myItemInformation.goodsEnum)
    {
      case GoodsEnum.Gold:
        Singleton<PoolingManager>.GetInstance.coinParticlePoolManager.CoinsJumpOnlyChange(ItemTrf,
          myItemInformation.value, 14, false);
        break;
      case GoodsEnum.Dia:
        Singleton<PoolingManager>.GetInstance.diaomndParticlePoolManager.DiaMondsJump(ItemTrf.position,
                    myItemInformation.value, false);
        break;
    }
  }

  void BoxSetting()
  {
    // Killing running tweens first stops a leftover fade-out on this reused instance without
    // running its OnComplete. Without it, that callback would advance the panel and pool the
    // object mid-show.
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
    ItemTrf.DOScale(1, 0.3f).SetDelay(0.1f).SetEase(Ease.OutBack);
    ExplainTrf.DOScale(1, 0.3f).SetDelay(0.2f).SetEase(Ease.OutBack);
  }

  void GoldBoxOnDir()
  {
    BoxSetting();

    boxImg.sprite = goldBoxSprite;
    boxImg.SetNativeSize();

    resImage.sprite = goldIcon;
    resImage.SetNativeSize();
    // The gold icon is shown at 1.5 times its native size; the diamond icon keeps its native size.
    resImage.GetComponent<RectTransform>().sizeDelta *= 1.5f;
    explainText.text = myItemInformation.value.ToString();
    layoutGroup.layoutRefreshNF();
  }

  void DiaBoxOnDir()
  {
    BoxSetting();

    boxImg.sprite = diaBoxSprite;
    boxImg.SetNativeSize();

    resImage.sprite = diamondIcon;
    resImage.SetNativeSize();
    explainText.text = myItemInformation.value.ToString();
    layoutGroup.layoutRefreshNF();
  }
}
