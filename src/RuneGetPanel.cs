/*
 * Shows a newly drawn rune's icon, localized name and staggered twinkling stars after the capsule
 * animation. A touch then runs an exit sequence. It fades the reveal, adds a slot to the rune
 * list, and switches the dictionary to its stat view. It then shrinks the icon onto the new slot,
 * reveals that slot, fires tmpEvent and resets the panel. isNeedTouch arms the exit so it runs
 * once per reveal.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RuneGetPanel : MonoBehaviour
{
    public RuneDictionaryPanel myRuneDictionaryPanel;
    public RuneSlotsPanel dictionaryPanel;
    public TwinkleStar[] twinkleStars;
    public Image myRen;
    public RectTransform myTrf;
    
    private int targetNum;
    
    public Image BackGroundImage;
    public Image BackLightImage;
    public Text GetText;
    public Text heroNameText;

    private bool isNeedTouch;

    public UnityEvent tmpEvent;
    
    public void SetRuneInformation(int number)
    {
        // Arms the next touch to run the exit sequence.
        isNeedTouch = true;
        
        targetNum = number;

        RuneData tmpRuneData = Singleton<DataDictionary>.GetInstance.RuneDataDictionary[number];
        myRen.sprite = tmpRuneData.icon;
        heroNameText.text = LocaleManager.GetInstance.GetValue(tmpRuneData.RuneNameKey);
        
        myRen.SetNativeSize();

        gameObject.SetActive(true);

        for (int i = 0; i < twinkleStars.Length; i++)
        {
            // Each star starts 0.1 seconds after the one before it.
            twinkleStars[i].twinkleStart(i * 0.1f);
        }
    }

    public void Restore()
    {
        // Resets everything the exit sequence changed: the icon returns to the centre at scale 3,
        // and alphas return to full, with 0.8 for the background.
        gameObject.SetActive(false);
        for (int i = 0; i < twinkleStars.Length; i++)
        {
            twinkleStars[i].myImage.SetAlpha(1f);
        }

        myTrf.anchoredPosition = Vector2.zero;
        myTrf.localScale = Vector2.one * 3;

        GetText.SetAlpha(1f);
        heroNameText.SetAlpha(1f);
        BackLightImage.SetAlpha(1f);
        BackGroundImage.SetAlpha(0.8f);
    }

    public void AfterGetTouch()
    {
        if (isNeedTouch)
        {
            // Cleared before the coroutine starts, so taps during the sequence cannot start a
            // second run.
            isNeedTouch = false;
            StartCoroutine(AfterGetTouchCor());
        }
    }
    
    IEnumerator AfterGetTouchCor()
    {
        Singleton<GlobalUIManager>.GetInstance.TouchLockerOn();
        for (int i = 0; i < twinkleStars.Length; i++)
        {
            twinkleStars[i].myImage.DOFade(0, 0.5f);
        }
        
        GetText.DOFade(0, 0.5f);
        heroNameText.DOFade(0, 0.5f);
        BackLightImage.DOFade(0, 0.5f);

        Tween tmpTween = BackGroundImage.DOFade(0, 0.5f);

        // The slot is created while the fade plays and is revealed only once the icon lands on it.
        RuneSlot tmpSlot = dictionaryPanel.AddRuneSlot();
        
        yield return tmpTween.WaitForCompletion();
        
        Singleton<SoundManager>.GetInstance.displaySwapSound.Play();

        myRuneDictionaryPanel.SetStatViewPanel(true);
        dictionaryPanel.charRunePanel.heroDictionaryPanel.SetStatViewPanel(false);

        // Waits one frame after the view switch before PositionSet, so the layout change takes
        // effect before positions are read.
        yield return null;
        
        dictionaryPanel.PositionSet();
        
        yield return new WaitForSeconds(0.3f);
        
        myRuneDictionaryPanel.capsulePanel.Restore();

        myTrf.DOScale(1, 0.3f);
        // Flies to the last entry of activeRuneSlotList, taken to be the slot just added.
        tmpTween = myTrf.DOMove(dictionaryPanel.activeRuneSlotList[dictionaryPanel.activeRuneSlotList.Count - 1].myRuneImageTrf.position, 0.3f);
            
        yield return tmpTween.WaitForCompletion();

        tmpSlot.DoFadeAlpha1();
        
        if (tmpEvent != null)
        {
            tmpEvent.Invoke();
        }
        
        Restore();
        
        Singleton<GlobalUIManager>.GetInstance.TouchLockerOff();
    }
}
