/*
 * Plays the reveal for a potion reward: panels pop in 0.1 s apart, and value2 picks both the
 * potion's sprite and its name key suffix, while value is shown as added minutes. The fade-out
 * shrinks the panels in the same order, then calls the pool manager's next item and disables this
 * object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemPotionAnimator : ShopItemAnim
{
    #region 열결
    public RectTransform lightTrf;
    public RectTransform ItemTrf;
    public RectTransform ExplainTrf;
    public Image mainImg;
    public Text titleText;
    public Text explainText;
    /// <summary>
    /// Indexed by the same value2, so this array and areaPotionNameArray must line up entry by
    /// entry.
    /// </summary>
    public Sprite[] areaPotionImageArray;
    public string[] areaPotionNameArray;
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
        titleText.text = LocaleManager.GetInstance.GetValue("Shop.Potion." + areaPotionNameArray[myItemInformation.value2]);
        // value is divided by 60 for the shown minutes, so 600 gives "+ 10" followed by the minute
        // label.
        explainText.text = "+ " + (myItemInformation.value / 60) + LocaleManager.GetInstance.GetValue("FText.Minute");
        mainImg.sprite = areaPotionImageArray[myItemInformation.value2];
        mainImg.SetNativeSize();
    }
}
