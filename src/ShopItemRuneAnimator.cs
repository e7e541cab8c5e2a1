/*
 * Plays the reveal for a rune reward: panels pop in 0.1 s apart, and the rune's icon and localized
 * name come from the rune table entry at lastIndex. The fade-out reverses the pop-in with the same
 * stagger; only when the explain panel finishes shrinking does it call the pool manager's next
 * item and disable this object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemRuneAnimator : ShopItemAnim
{
    #region 열결
    public RectTransform lightTrf;
    public RectTransform ItemTrf;
    public RectTransform ExplainTrf;
    public Image mainImg;
    public Text titleText;
    #endregion
    public override void DoPlay()
    {
        BoxSetting();
    }

    public override void FadeOutDirDiaGoldBox()
    {
        lightTrf.DOScale(0, 0.3f).SetEase(Ease.InBack);
        ItemTrf.DOScale(0f, 0.3f).SetDelay(0.1f).SetEase(Ease.InBack);
        ExplainTrf.DOScale(0, 0.3f).SetDelay(0.2f).SetEase(Ease.InBack).OnComplete(() =>
        {
            myPoolManager.CallNext();
            DisableObject();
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
        ItemTrf.DOScale(1, 0.3f).SetDelay(0.1f).SetEase(Ease.OutBack);
        ExplainTrf.DOScale(1, 0.3f).SetDelay(0.2f).SetEase(Ease.OutBack);


        mainImg.sprite = DataDictionary.GetInstance.RuneDataDictionary[myItemInformation.lastIndex].icon;
        // Native size makes the image follow each rune sprite's own pixel size.
        mainImg.SetNativeSize();
        titleText.text =LocaleManager.GetInstance.GetValue(DataDictionary.GetInstance.RuneDataDictionary[myItemInformation.lastIndex].RuneNameKey);
    }
}
