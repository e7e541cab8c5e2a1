/*
 * Fills one shop goods slot from a GoodsInformation entry. SetBtnImage looks up per-goods display
 * data in the shop panel's goodsBoxImageDataDic2 by goodsEnum. It then picks one of three layouts
 * by that data's explain method: a count beside a count icon, a count followed by a text suffix,
 * or a localized fixed text. Hero random boxes take their text key and icon from the panel's
 * per-fight-type data instead.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Sirenix.OdinInspector;
/// <summary>
/// Inspector-editable display settings for one goods type; the ShowIf attributes show only the
/// extra field that the chosen explain method reads.
/// </summary>
[System.Serializable]
public class GoodsBoxImageData
{
    public GoodsBoxExpalinMethod goodsBoxExpalinMethod;
    public Sprite iconSprite;

    [ShowIf("goodsBoxExpalinMethod", GoodsBoxExpalinMethod.CountByIcon)]
    public Sprite countIconSprite;

    [ShowIf("goodsBoxExpalinMethod", GoodsBoxExpalinMethod.ExpalinFixedText)]
    public string explainString;
}

public class GoodsBox : MonoBehaviour
{

    public GameObject myObj;

    public ShopPanel myShopPanel;

    public HorizontalLayoutGroup horizontalLayoutGroup;
    public Text expalinText;

    public GameObject blank;
    public Image countIcon;
    public Image expalinIcon;

    private GoodsInformation myGoodsInformation;

    public GameObject StartIconObj;

    /// <summary>
    /// Each branch sets countIcon and blank itself, so a slot reused for another goods type does
    /// not keep the previous layout's pieces. If the explain method matches none of the three
    /// cases, only activation and the stored info change.
    /// </summary>
    public void SetBtnImage(GoodsInformation goodsInformation)
    {
        myObj.SetActive(true);
        StartIconObj.SetActive(false);
        myGoodsInformation = goodsInformation;
        if (myShopPanel.goodsBoxImageDataDic2.GetValue(goodsInformation.goodsEnum).goodsBoxExpalinMethod == GoodsBoxExpalinMethod.CountByIcon)
        {
            // For example, a value of 100 shows "100" next to the count icon, with blank turned
            // on.
            expalinText.text = goodsInformation.value.ToString();

            countIcon.gameObject.SetActive(true);
            countIcon.sprite = myShopPanel.goodsBoxImageDataDic2.GetValue(goodsInformation.goodsEnum).countIconSprite;
            countIcon.SetNativeSize();

            expalinIcon.sprite = myShopPanel.goodsBoxImageDataDic2.GetValue(goodsInformation.goodsEnum).iconSprite;
            blank.SetActive(true);
        }
        else if (myShopPanel.goodsBoxImageDataDic2.GetValue(goodsInformation.goodsEnum).goodsBoxExpalinMethod == GoodsBoxExpalinMethod.CountByString)
        {
            // The suffix is appended unlocalized, so a value of 3 with suffix "x" shows "3x". In
            // the fixed-text case, by contrast, explainString is treated as a locale key.
            expalinText.text = goodsInformation.value + (myShopPanel.goodsBoxImageDataDic2.GetValue(goodsInformation.goodsEnum).explainString);
            expalinIcon.sprite = myShopPanel.goodsBoxImageDataDic2.GetValue(goodsInformation.goodsEnum).iconSprite;
            countIcon.gameObject.SetActive(false);
            blank.SetActive(false);
        }
        else if (myShopPanel.goodsBoxImageDataDic2.GetValue(goodsInformation.goodsEnum).goodsBoxExpalinMethod == GoodsBoxExpalinMethod.ExpalinFixedText)
        {
            countIcon.gameObject.SetActive(false);
            // Ranger, Tank and Warrior read the panel's _R, _T and _M data. Any other fight type
            // falls back to the dictionary entry. The start icon appears only for this goods type.
            if(goodsInformation.goodsEnum == GoodsEnum.HeroRandomBox)
            {
                StartIconObj.SetActive(true);
                if(goodsInformation.fightType == FightType.Ranger)
                {
                    expalinText.text = Singleton<LocaleManager>.GetInstance.GetValue(myShopPanel.heroRandomBoxData_R.explainString);
                    expalinIcon.sprite = myShopPanel.heroRandomBoxData_R.iconSprite;
                }
                else if (goodsInformation.fightType == FightType.Tank)
                {
                    expalinText.text = Singleton<LocaleManager>.GetInstance.GetValue(myShopPanel.heroRandomBoxData_T.explainString);
                    expalinIcon.sprite = myShopPanel.heroRandomBoxData_T.iconSprite;
                }
                else if (goodsInformation.fightType == FightType.Warrior)
                {
                    expalinText.text = Singleton<LocaleManager>.GetInstance.GetValue(myShopPanel.heroRandomBoxData_M.explainString);
                    expalinIcon.sprite = myShopPanel.heroRandomBoxData_M.iconSprite;
                }
                else
                {
                    expalinText.text = Singleton<LocaleManager>.GetInstance.GetValue(myShopPanel.goodsBoxImageDataDic2.GetValue(goodsInformation.goodsEnum).explainString);
                    expalinIcon.sprite = myShopPanel.goodsBoxImageDataDic2.GetValue(goodsInformation.goodsEnum).iconSprite;
                }
            }
            else
            {
                expalinText.text = Singleton<LocaleManager>.GetInstance.GetValue(myShopPanel.goodsBoxImageDataDic2.GetValue(goodsInformation.goodsEnum).explainString);
                expalinIcon.sprite = myShopPanel.goodsBoxImageDataDic2.GetValue(goodsInformation.goodsEnum).iconSprite;
            }
            blank.SetActive(false);
        }
    }
}
