/*
 * Shows a newly obtained hero and, after a tap, flies its image into that hero's slot in the
 * dictionary. SetGetMonseterInformation fills the panel from the hero's data and stores targetNum,
 * which the tap coroutine reads later, so it must run first. The coroutine turns the touch locker
 * on and fades the panel. It then switches the dictionary view, and shrinks and moves the image
 * onto the slot. Next it updates either the level gauge for a duplicate or the new slot. Last, it
 * calls Restore, turns the locker off and raises HeroGetEvent.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MonsterGetPanel : MonoBehaviour
{
    public HeroDictionaryPanel myHeroDictionaryPanel;
    public DictionaryPanel dictionaryPanel;
    public TwinkleStar[] twinkleStars;
    public GameObject[] heroStars;
    public Image[] heroStarsImg;
    public Image myRen;
    public Animator myAnim;
    public RectTransform myTrf;
    /// <summary>
    /// Hero number of the current reveal; the tap coroutine uses it to find the dictionary slot.
    /// </summary>
    int targetNum;
    public Image BackGroundImage;
    public Image BackLightImage;
    public Text GetText;
    public LocaleTextChanger heroNameText;

    public void SetGetMonseterInformation(int number)
    {
        targetNum = number;

        var data = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[number];

        myRen.sprite = data.icon;
        myAnim.runtimeAnimatorController = data.myAnimController;
        heroNameText.SetText(data.HeroNameKey);
        
        myRen.SetNativeSize();
        // The offset is tripled to match the 3x scale that Restore gives myTrf.
        myTrf.anchoredPosition = data.dSlotPivot * 3;
        gameObject.SetActive(true);

        // Twinkles are staggered by 0.1 s each, so the fourth star (i = 3) starts at 0.3 s.
        for (int i = 0; i < twinkleStars.Length; i++)
        {
            twinkleStars[i].twinkleStart(i * 0.1f);
        }
        // All stars are hidden first and then the first PowerStarCount are shown, so stars from an
        // earlier reveal do not linger.
        for (int i = 0; i < heroStars.Length; i++)
        {
            heroStars[i].SetActive(false);
        }
        for (int i = 0; i < data.PowerStarCount; i++)
        {
            heroStars[i].SetActive(true);
        }
    }
    public void Restore()
    {
        // Puts back the alphas and the 3x scale that the tap coroutine faded and shrank, so the
        // panel can be shown again.
        gameObject.SetActive(false);

        for (int i = 0; i < twinkleStars.Length; i++)
        {
            twinkleStars[i].myImage.SetAlpha(1);
        }
        for (int i = 0; i < heroStarsImg.Length; i++)
        {
            heroStarsImg[i].SetAlpha(1);
        }
        myTrf.localScale = Vector2.one * 3;
        GetText.SetAlpha(1);
        heroNameText.myText.SetAlpha(1);
        BackLightImage.SetAlpha(1);
        BackGroundImage.SetAlpha(0.8f);
    }

    public void AfterGetTouch()
    {
        StartCoroutine(AfterGetTouchCor());
    }

    IEnumerator AfterGetTouchCor()
    {
        GlobalUIManager.GetInstance.TouchLockerOn();
        for (int i = 0; i < twinkleStars.Length; i++)
        {
            twinkleStars[i].myImage.DOFade(0, 0.5f);
        }
        for (int i = 0; i < heroStarsImg.Length; i++)
        {
            heroStarsImg[i].DOFade(0, 0.5f);
        }
        GetText.DOFade(0, 0.5f);
        heroNameText.myText.DOFade(0, 0.5f);
        BackLightImage.DOFade(0, 0.5f);
        // All fades last 0.5 s, so waiting on the background tween alone waits for the whole fade.
        var tmpTween = BackGroundImage.DOFade(0, 0.5f);
        yield return tmpTween.WaitForCompletion();

        SoundManager.GetInstance.displaySwapSound.Play();
        myHeroDictionaryPanel.SetStatViewPanel(true);
        dictionaryPanel.charRunePanel.runeDictinaryPanel.SetStatViewPanel(false);
        dictionaryPanel.PositionSet(targetNum);


        // The capsule panel is restored and the hero moved only after this pause.
        yield return new WaitForSeconds(0.3f);
        myHeroDictionaryPanel.capsulePanel.Restore();

        myTrf.DOScale(1, 0.3f);
        tmpTween = myTrf.DOMove(dictionaryPanel.dictionarySlots[targetNum].myTrf.position, 0.3f);

        yield return tmpTween.WaitForCompletion();
        // On a duplicate, the gauge gets the levels gained (before 3 and after 5 give 2) and that
        // owned hero's nowExp divided by its needed experience.
        if (myHeroDictionaryPanel.capsulePanel.isOverlap)
        {
            dictionaryPanel.targetNumber = -1;
            dictionaryPanel.SetInformationUI(myHeroDictionaryPanel.capsulePanel.lastHaveNumber);

            dictionaryPanel.LevelGageDir(myHeroDictionaryPanel.capsulePanel.afterLevel - myHeroDictionaryPanel.capsulePanel.beforeLevel, (Singleton<DataManager>.GetInstance.myHaveHeroes[myHeroDictionaryPanel.capsulePanel.lastHaveNumber].nowExp) / Singleton<DataManager>.GetInstance.myHaveHeroes[myHeroDictionaryPanel.capsulePanel.lastHaveNumber].GetNeedExpValue());
        }
        else
        {
            // The newly obtained hero is taken to be the last entry of myHaveHeroes.
            dictionaryPanel.dictionarySlots[targetNum].SetSlotActive(Singleton<DataManager>.GetInstance.myHaveHeroes[Singleton<DataManager>.GetInstance.myHaveHeroes.Count - 1]);
            dictionaryPanel.dictionarySlots[targetNum].SeeDicitionary();
        }

        // Restore runs only after the move has finished, so the panel is not reset mid-flight.
        Restore();
        GlobalUIManager.GetInstance.TouchLockerOff();
        HeroGetEvent.Invoke();
    }

    public UnityEngine.Events.UnityEvent HeroGetEvent;
}
