/*
 * Runs a paid hero draw with gold or diamonds. A click checks the balance, then either shakes the
 * button with an error popup or takes the cost, picks a hero number by star tier, records it
 * through AddHero and plays a capsule-opening coroutine that passes the number to the monster
 * panel. The gold cost grows with a saved purchase count, while the diamond cost is fixed at 200.
 * AddHero and AddExp leave lastIndex, isOverlap, lastHaveNumber and the before/after level and
 * experience values in public fields. Start caches the resting positions that Restore puts back
 * after a draw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CapsulePanel : MonoBehaviour
{
    public Image FadeCutton;
    public Image capsuleRen;
    public Image capsuleRenByDiamond;
    public RectTransform capsuleTrf;
    public RectTransform capsuleTrfByDiamond;
    public Sprite[] capsuleSprites;
    public Sprite[] capsuleSpritesByDiamond;
    public RectTransform buttonTrf;
    public RectTransform buttonTrfByDiamond;
    public MonsterGetPanel monsterGetPanel;

    public StarPercent[] starInfosByGold;
    public StarPercent[] starInfosByDiamond;
    private Vector3 buttonPosi;
    private Vector3 capsulePosi;
    private Vector3 buttonByDiaPosi;
    private Vector3 capsuleByDiaPosi;

    public IntSaver TargetMoneySaver;
    public Text moneyText;
    public HorizontalLayoutGroup layoutGroup;
    /// <summary>
    /// Positions are cached before any tween moves them; the text is set one frame later, after the
    /// yield.
    /// </summary>
    IEnumerator Start()
    {
        buttonPosi = buttonTrf.anchoredPosition;
        buttonByDiaPosi = buttonTrfByDiamond.anchoredPosition;
        capsulePosi = capsuleTrf.anchoredPosition;
        capsuleByDiaPosi = capsuleTrfByDiamond.anchoredPosition;
        yield return null;
        SetMoneyText();
    }

    void SetMoneyText()
    {
        moneyText.text = GetNowTargetMoney().ToString();
        MyExtensions.layoutRefresh(layoutGroup);
    }
    /// <summary>
    /// Price is floor(400 × base^count). The base is 1.5 for 0–9 purchases, 1.4 for 10–19, 1.3 for
    /// 20–29 and 1.2 from 30 on. Examples: count 2 gives 900, count 9 about 15377, count 10 about
    /// 11570.
    /// </summary>
    int GetNowTargetMoney()
    {
        int purchaseCount = TargetMoneySaver.GetValue();
        float powBase=1.5f;
        // Integer division buckets the count by tens, so 25 / 10 is 2 and selects 1.3.
        if (purchaseCount/10>=3)
        {
            powBase = 1.2f;
        }
        else if (purchaseCount / 10 >= 2)
        {
            powBase = 1.3f;
        }
        else if (purchaseCount / 10 >= 1)
        {
            powBase = 1.4f;
        }
        float powVal = 400f * Mathf.Pow(powBase, purchaseCount);
        return Mathf.FloorToInt(powVal);
    }

    public void Btn_Click_Gold()
    {
        // The button is snapped back and its tweens are killed first, so a new shake starts from
        // the resting spot and not from a mid-shake offset.
        buttonTrf.anchoredPosition = buttonPosi;
        buttonTrf.DOKill();
        int targetMoney = GetNowTargetMoney();
        if (DataManager.GetInstance.Money.GetValue() < targetMoney)
        {
            GlobalUIManager.GetInstance.myPopUpTextPoolManager.PopObject().UpText(GlobalUIManager.GetInstance.mainCamTrf.position, LocaleManager.GetInstance.GetValue("System.PopUpMessage.LackGold"));
            buttonTrf.DOShakeAnchorPos(0.5f, 32f, 60, 90f, false, true);
            SoundManager.GetInstance.btnClickError.Play();
        }
        else
        {
            // The price was read before the counter goes up, so this draw pays the old price and
            // the next one pays the raised price.
            DataManager.GetInstance.Money.PlusValueTextChange(-targetMoney);
            TargetMoneySaver.PlusValue(1);
            int newHeroNumber = GetGoldHeroNumber();
            AddHero(newHeroNumber);
            StartCoroutine(GetNewHeroByGold(newHeroNumber));
            SoundManager.GetInstance.btnClick.Play();           

        }

    }

    int TargetDia = 200;
    /// <summary>
    /// No purchase counter is kept here, so every diamond draw costs TargetDia.
    /// </summary>
    public void Btn_Click_Dia()
    {
        buttonTrfByDiamond.anchoredPosition = buttonByDiaPosi;
        buttonTrfByDiamond.DOKill();
        if (DataManager.GetInstance.Diamond.GetValue() < TargetDia)
        {
            GlobalUIManager.GetInstance.myPopUpTextPoolManager.PopObject().UpText(GlobalUIManager.GetInstance.mainCamTrf.position, LocaleManager.GetInstance.GetValue("System.PopUpMessage.LackDiamond"));
            buttonTrfByDiamond.DOShakeAnchorPos(0.5f, 32f, 60, 90f, false, true);
            SoundManager.GetInstance.btnClickError.Play();
        }
        else
        {
            DataManager.GetInstance.Diamond.PlusValueTextChange(-TargetDia);
            int newHeroNumber = GetDiaHeroNumber();
            AddHero(newHeroNumber);
            StartCoroutine(GetNewHeroByDiamond(newHeroNumber));
            SoundManager.GetInstance.btnClick.Play();
        }
    }
    [System.NonSerialized]
    public int lastIndex;
    /// <summary>
    /// In tutorial mode the result is always 24. Otherwise a roll from 0 to 100 picks the first
    /// tier whose percentage is at or above it, so percentages act as rising cumulative thresholds;
    /// if none match, tier 0 is used. Tier i &gt; 0 draws from its StarStartN up to tier i-1's
    /// start, exclusive, so starts must fall as the index rises. For example, thresholds 5, 30, 100
    /// and a roll of 20 give tier 1.
    /// </summary>
    public int GetGoldHeroNumber()
    {
        //영입해서 나온 영웅들의 최종 넘버값..
        int newHeroNumber;
        //우선 나온 확률을 도출함..
        int starPower = 0;
        if (GameManager.GetInstance.TutorialManager.isTutorialModeOn == true)
        {
            newHeroNumber = 24;
        }
        else
        {
            float perCentage = Random.Range(0f, 100f);
            //도출한 확률로 몇성이 나왓는자 결정함...
            for (int i = 0; i < starInfosByGold.Length; i++)
            {
                if (perCentage <= starInfosByGold[i].percentage)
                {
                    starPower = i;
                    break;
                }
            }
            //도출한 성수로 몬스터 번호를 무작위로 계산함..
            if (starPower == 0)
            {
                // Upper bound FourStarStartN (33) is exclusive, so gold never yields number 33 or
                // above.
                newHeroNumber = Random.Range(starInfosByGold[starPower].StarStartN, FourStarStartN);
            }
            else
            {
                newHeroNumber = Random.Range(starInfosByGold[starPower].StarStartN, starInfosByGold[starPower - 1].StarStartN);
            }
        }
        return newHeroNumber;
    }
    /// <summary>
    /// Same tier selection as the gold draw. Here tier 0 is bounded by the hero dictionary length,
    /// so it can reach the last hero number.
    /// </summary>
    public int GetDiaHeroNumber()
    {
        //영입해서 나온 영웅들의 최종 넘버값..
        int newHeroNumber;
        //우선 나온 확률을 도출함..
        int starPower = 0;
        if (GameManager.GetInstance.TutorialManager.isTutorialModeOn == true)
        {
            newHeroNumber = 24;
        }
        else
        {
            float perCentage = Random.Range(0f, 100f);
            //도출한 확률로 몇성이 나왓는자 결정함...
            for (int i = 0; i < starInfosByDiamond.Length; i++)
            {
                if (perCentage <= starInfosByDiamond[i].percentage)
                {
                    starPower = i;
                    break;
                }
            }
            //도출한 성수로 몬스터 번호를 무작위로 계산함..
            if (starPower == 0)
            {
                newHeroNumber = Random.Range(starInfosByDiamond[starPower].StarStartN, DataDictionary.GetInstance.HeroDataDictionary.Length);
            }
            else
            {
                newHeroNumber = Random.Range(starInfosByDiamond[starPower].StarStartN, starInfosByDiamond[starPower - 1].StarStartN);
            }
        }
        return newHeroNumber;
    }
    [System.NonSerialized]
    public int lastHaveNumber;
    [System.NonSerialized]
    public bool isOverlap = false;
    int TwoStarStartN = 17;
    int ThreeStarStartN = 27;
    int FourStarStartN = 33;

    /// <summary>
    /// A true result from DataManager.AddHero takes the duplicate path, which finds the hero's slot
    /// and grants experience. A false result only lights the new icon.
    /// </summary>
    void AddHero(int uniqueNumber)
    {
        lastIndex = uniqueNumber;
        //추가되었는지 여부를 누군가 체크해서..
        isOverlap = DataManager.GetInstance.AddHero(uniqueNumber);
        if (isOverlap == true)
        {
            int slotIndex = 0;
            for (; slotIndex < DataManager.GetInstance.myHaveHeroes.Count; slotIndex++)
            {
                if (DataManager.GetInstance.myHaveHeroes[slotIndex].myUniqueHeroNumber == uniqueNumber)
                {
                    break;
                }
            }
            // If no slot matches, slotIndex equals the list count and the lookup below goes out of
            // range, so AddHero must have registered the number.
            lastHaveNumber = slotIndex;

            // The experience granted depends on the hero's PowerStarCount.
            float lastExpPointPlus = DataDictionary.GetInstance.GetStarCountOverlapExp(DataManager.GetInstance.myHaveHeroes[lastHaveNumber].GetMyBasicData().PowerStarCount);
            AddExp(lastHaveNumber, lastExpPointPlus);
        }
        else
        {
            GlobalUIManager.GetInstance.NewIconOn();
        }

    }
    [System.NonSerialized]
    public float beforePercentage;
    [System.NonSerialized]
    public float afterPercentage;
    [System.NonSerialized]
    public int beforeLevel;
    [System.NonSerialized]
    public int afterLevel;
    /// <summary>
    /// Snapshots the level and experience percent before and after AddExpPoint. It also sets
    /// isOverlap and lastIndex, so direct calls leave the same state as a duplicate draw.
    /// </summary>
    public void AddExp(int slotNumber, float ExpValue)
    {
        isOverlap = true;
        lastIndex = DataManager.GetInstance.myHaveHeroes[slotNumber].myUniqueHeroNumber;
        beforePercentage = DataManager.GetInstance.myHaveHeroes[slotNumber].GetExpPercent();
        beforeLevel = DataManager.GetInstance.myHaveHeroes[slotNumber].Level;
        DataManager.GetInstance.myHaveHeroes[slotNumber].AddExpPoint(ExpValue);
        afterPercentage = DataManager.GetInstance.myHaveHeroes[slotNumber].GetExpPercent();
        afterLevel = DataManager.GetInstance.myHaveHeroes[slotNumber].Level;

    }
    /// <summary>
    /// Locks touch, slides the gold capsule to centre, moves the diamond capsule aside and drops
    /// both buttons. It then steps through capsuleSprites from index 1, one second each, playing
    /// tikSounds[i-1]. With 4 sprites that is 3 steps and 3 s, and tikSounds needs at least
    /// Length-1 entries. Finally it unlocks, flashes white, hides the capsule and shows the result.
    /// </summary>
    private IEnumerator GetNewHeroByGold(int getHeroNumber)
    {
        GlobalUIManager.GetInstance.TouchLockerOn();
        capsuleTrf.DOAnchorPosX(0, 0.5f);
        capsuleTrfByDiamond.DOAnchorPosX(900, 0.5f);
        buttonTrfByDiamond.DOAnchorPosY(-1200, 0.5f);
        // Only the gold button's tween is awaited; the other tweens share the same 0.5 s duration.
        yield return buttonTrf.DOAnchorPosY(-1200, 0.5f).WaitForCompletion();
        SetMoneyText();
        for (int i = 1; i < capsuleSprites.Length; i++)
        {
            capsuleRen.sprite = capsuleSprites[i];
            SoundManager.GetInstance.tikSounds[i-1].Play();
            capsuleTrf.DOShakeAnchorPos(0.5f, 32f, 60, 90f, false, true);
            yield return new WaitForSeconds(1f);
        }
        SoundManager.GetInstance.tikBoomSound.Play();
        GlobalUIManager.GetInstance.TouchLockerOff();
        FadeCutton.gameObject.SetActive(true);
        FadeCutton.color = Color.white;
        // The white overlay fades out over 1 s and deactivates itself when the fade completes.
        FadeCutton.DOFade(0, 1).SetEase(Ease.InQuad).OnComplete(()=> FadeCutton.gameObject.SetActive(false));
        // The sprite is reset to the closed frame for the next draw; Restore re-enables the hidden
        // image.
        capsuleRen.sprite = capsuleSprites[0];
        capsuleRen.gameObject.SetActive(false);
        monsterGetPanel.SetGetMonseterInformation(getHeroNumber);
        yield return new WaitForSeconds(0.5f);
        SoundManager.GetInstance.GetSound.Play();
    }
    /// <summary>
    /// Mirrors the gold sequence with the diamond capsule centred. The gold capsule slides to -900
    /// and its object is deactivated once the buttons finish moving.
    /// </summary>
    private IEnumerator GetNewHeroByDiamond(int getHeroNumber)
    {
        GlobalUIManager.GetInstance.TouchLockerOn();
        capsuleTrf.DOAnchorPosX(-900, 0.5f);
        capsuleTrfByDiamond.DOAnchorPosX(0, 0.5f);
        buttonTrfByDiamond.DOAnchorPosY(-1200, 0.5f);
        yield return buttonTrf.DOAnchorPosY(-1200, 0.5f).WaitForCompletion();
        capsuleTrf.gameObject.SetActive(false);
        SetMoneyText();
        for (int i = 1; i < capsuleSpritesByDiamond.Length; i++)
        {
            capsuleRenByDiamond.sprite = capsuleSpritesByDiamond[i];
            SoundManager.GetInstance.tikSounds[i - 1].Play();
            capsuleTrfByDiamond.DOShakeAnchorPos(0.5f, 32f, 60, 90f, false, true);
            yield return new WaitForSeconds(1f);
        }
        SoundManager.GetInstance.tikBoomSound.Play();
        GlobalUIManager.GetInstance.TouchLockerOff();
        FadeCutton.gameObject.SetActive(true);
        FadeCutton.color = Color.white;
        FadeCutton.DOFade(0, 1).SetEase(Ease.InQuad).OnComplete(() => FadeCutton.gameObject.SetActive(false));
        capsuleRenByDiamond.sprite = capsuleSpritesByDiamond[0];
        capsuleRenByDiamond.gameObject.SetActive(false);
        monsterGetPanel.SetGetMonseterInformation(getHeroNumber);
        yield return new WaitForSeconds(0.5f);
        SoundManager.GetInstance.GetSound.Play();
    }

    /// <summary>
    /// Puts back the positions cached in Start and re-enables both capsule images that each draw
    /// hides at its end.
    /// </summary>
    public void Restore()
    {
        capsuleRen.gameObject.SetActive(true);
        capsuleRenByDiamond.gameObject.SetActive(true);
        buttonTrf.anchoredPosition = buttonPosi;
        buttonTrfByDiamond.anchoredPosition = buttonByDiaPosi;
        capsuleTrf.anchoredPosition = capsulePosi;
        capsuleTrfByDiamond.anchoredPosition = capsuleByDiaPosi;
    }

}
