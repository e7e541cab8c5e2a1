/*
 * Plays the reveal for a hero reward: three panels pop in 0.1 s apart, the hero's icon, name and
 * stars are filled in, and for a repeated hero a level gauge then runs from the old level to the
 * new one. FadeOutDirDiaGoldBox ends it by snapping the gauge to its final state through SetLast,
 * shrinking the panels and then handing control to the pool manager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemHeroAnimator : ShopItemAnim
{
    #region 열결
    public RectTransform lightTrf;
    public RectTransform ItemTrf;
    public RectTransform ExplainTrf;
    public Image boxImg;
    public Text explainText;
    public GameObject levelObj;
    public RectTransform GageValue;
    public Text LevelText;
    public GameObject[] StarObjs;
    #endregion

    public override void DoPlay()
    {
        BoxSetting();
    }

    public override void FadeOutDirDiaGoldBox()
    {
        SetLast();
        lightTrf.DOScale(0, 0.3f).SetEase(Ease.InBack);
        ItemTrf.DOScale(0, 0.3f).SetDelay(0.1f).SetEase(Ease.InBack);
        ExplainTrf.DOScale(0, 0.3f).SetDelay(0.2f).SetEase(Ease.InBack).OnComplete(() =>
        {
            myPoolManager.CallNext();
            DisableObject();
        });
    }

    void BoxSetting()
    {
        // Killing old tweens first keeps a half-finished tween from an earlier play from fighting
        // the new pop-in.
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

        StartCountSet();
        if (myItemInformation.isOverlap)
        {
            InitLevelUI();
        }
        else
        {
            LevelObjectOff();
        }
        // The gauge starts only once the explain panel has fully appeared; before level 3 and
        // after level 5 passes 2 levels gained.
        ExplainTrf.DOScale(1, 0.3f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            LevelGageAnimation(myItemInformation.afterLevel - myItemInformation.beforeLevel, myItemInformation.afterPercentage);
        });

        boxImg.sprite = DataDictionary.GetInstance.HeroDataDictionary[myItemInformation.lastIndex].icon;
        boxImg.GetComponent<RectTransform>().anchoredPosition = DataDictionary.GetInstance.HeroDataDictionary[myItemInformation.lastIndex].dSlotPivot * 3;
        boxImg.SetNativeSize();
        explainText.text = LocaleManager.GetInstance.GetValue(DataDictionary.GetInstance.HeroDataDictionary[myItemInformation.lastIndex].HeroNameKey);
    }

    public void InitLevelUI()
    {
        levelObj.SetActive(true);
        LevelText.text ="LV."+ myItemInformation.beforeLevel.ToString();
        GageValue.localScale = new Vector3(myItemInformation.beforePercentage, 1, 1);
    }

    public void LevelObjectOff()
    {
        levelObj.SetActive(false);
    }

    public void StartCountSet()
    {
        for (int i = 0; i < StarObjs.Length; i++)
        {
            StarObjs[i].SetActive(false);
        }
       
        // Shows the first PowerStarCount stars; that count must not exceed StarObjs.Length.
        for (int i = 0; i < DataDictionary.GetInstance.HeroDataDictionary[myItemInformation.lastIndex].PowerStarCount; i++)
        {
            StarObjs[i].SetActive(true);
        }
    }

    public void LevelGageAnimation(int levelUpValue,float afterPercentage)
    {
        float maxTotalTime = 1;
        float LevelAnimDur = 0.3f;
        // Total time is capped at one second: with 4 levels gained, 5 steps of 0.3 would take 1.5,
        // so each step becomes 1 / 5 = 0.2.
        if ((levelUpValue+1)*LevelAnimDur> maxTotalTime)
        {
            LevelAnimDur = maxTotalTime / (levelUpValue + 1);
        }
        // Shared by every completion callback below; as they fire in order it counts up, so the
        // text shows beforeLevel + 1, then + 2, and so on.
        int LevelUpTextValue = 0;
        for (int i = 0; i < levelUpValue; i++)
        {
            // Delays are spaced one step apart, so a shortened step shortens the spacing too.
            GageValue.DOScaleX(1, LevelAnimDur).SetDelay(LevelAnimDur * i).OnComplete(() =>
            {
                GageValue.localScale = new Vector3(0, 1, 1);
                LevelText.text ="LV."+ (myItemInformation.beforeLevel+LevelUpTextValue+1);
                LevelUpTextValue++;
            });
        }
        // The last step fills from empty to the final percentage; with no levels gained it runs
        // alone with no delay.
        GageValue.DOScaleX(afterPercentage, LevelAnimDur).SetDelay(LevelAnimDur * levelUpValue);
    }

    public void SetLast()
    {
        // Killing without completing drops any pending level-up callbacks, so the final level and
        // fill set here are what stay on screen.
        GageValue.DOKill();
        GageValue.localScale = new Vector3(myItemInformation.afterPercentage, 1, 1);
        LevelText.text = "LV."+ myItemInformation.afterLevel;
    }
}
