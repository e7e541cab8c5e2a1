/*
 * Plays the reveal for a pet reward: light, item and text panels pop in 0.1 s apart, and the pet's
 * icon and localized name are read from the pet table entry at myItemInformation.value. The
 * fade-out shrinks them in the same order and, when the last finishes, asks the pool manager for
 * the next item and disables this object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemPetAnimator : ShopItemAnim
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
        // The item panel grows to three times its size here, not to 1 as the other panels do.
        ItemTrf.DOScale(3, 0.3f).SetDelay(0.1f).SetEase(Ease.OutBack);
        ExplainTrf.DOScale(1, 0.3f).SetDelay(0.2f).SetEase(Ease.OutBack);


        mainImg.sprite = DataDictionary.GetInstance.petInformations[myItemInformation.value].petData.icon;
        mainImg.SetNativeSize();
        titleText.text =LocaleManager.GetInstance.GetValue(DataDictionary.GetInstance.petInformations[myItemInformation.value].petData.PetName);
    }
}
