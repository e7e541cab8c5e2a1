/*
 * Runs the rune capsule draw. It offers a free draw, a diamond draw at a fixed cost of 120, and a
 * gold draw whose price grows with the count stored in TargetMoneySaver. A successful draw adds a
 * new RuneHaveData to DataManager, gives it a random rune number, and starts GetNewRuneAnimation.
 * That coroutine drops the button, cycles and shakes the capsule sprites, flashes white, and hands
 * the rune to RuneGetPanel. RuneGetPanel later calls Restore to bring the capsule back. SetPayMode
 * and SetFreeMode switch which draw Btn_Click performs and which button art is shown.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RuneCapsulePanel : MonoBehaviour
{
    public Image FadeCutton;
    public Image capsuleRen;
    public RectTransform capsuleTrf;
    public Sprite[] capsuleSprites;

    public RectTransform buttonTrf;
    public RuneGetPanel runeGetPanel;

    public IntSaver TargetMoneySaver;

    private int targetDia = 120;

    private bool isFreeMode = false;

    public GameObject payModeObj;
    public GameObject freeModeObj;
    
    public void Btn_Click()
    {
        // Snaps the button back to its rest height and kills its tweens. This stops an earlier
        // shake or drop from leaving it offset.
        buttonTrf.anchoredPosition = Vector2.up * -525;
        buttonTrf.DOKill();
        
        if (isFreeMode)
        {
            int newRuneNumer = 0;

            // Rerolls until the rune fits every fight type or the current hero's fight type.
            // Indices start at 1, so dictionary entry 0 is never drawn.
            while (true)
            {
                newRuneNumer = Random.Range(1, Singleton<DataDictionary>.GetInstance.RuneDataDictionary.Length);
                if (Singleton<DataDictionary>.GetInstance.RuneDataDictionary[newRuneNumer].CanUseFightType == FightType.All)
                {
                    break;
                }

                if (Singleton<DataDictionary>.GetInstance.RuneDataDictionary[newRuneNumer].CanUseFightType ==
                    Singleton<GameManager>.GetInstance.runeSlotsPanel.heroData.GetMyBasicData().myFightType)
                {
                    break;
                }
            }

            // The record is registered with DataManager first, then given its rune number.
            RuneHaveData tmpRune = new RuneHaveData();
            Singleton<DataManager>.GetInstance.AddRune(tmpRune);
            tmpRune.SetNewRune(newRuneNumer);
            
            StartCoroutine(GetNewRuneAnimation(newRuneNumer));
            
            Singleton<SoundManager>.GetInstance.btnClick.Play();
        }
        else
        {
            // Unlike the free draw, paid draws do not filter by the hero's fight type.
            if (Singleton<DataManager>.GetInstance.Diamond.GetValue() >= targetDia)
            {
                Singleton<DataManager>.GetInstance.Diamond.PlusValueTextChange(-targetDia);

                int newRuneNumer = Random.Range(1, Singleton<DataDictionary>.GetInstance.RuneDataDictionary.Length);
                RuneHaveData tmpRune = new RuneHaveData();
                Singleton<DataManager>.GetInstance.AddRune(tmpRune);
                tmpRune.SetNewRune(newRuneNumer);
            
                StartCoroutine(GetNewRuneAnimation(newRuneNumer));
                
                Singleton<SoundManager>.GetInstance.btnClick.Play();
            }
            else
            {
                GlobalUIManager.GetInstance.myPopUpTextPoolManager.PopObject().UpText(GlobalUIManager.GetInstance.mainCamTrf.position , LocaleManager.GetInstance.GetValue("System.PopUpMessage.LackDiamond")); 
                buttonTrf.DOShakeAnchorPos(0.5f, 32, 60);
                Singleton<SoundManager>.GetInstance.btnClickError.Play();
            }
        }
    }

    public void Btn_Click_Gold()
    {
        buttonTrf.anchoredPosition = Vector2.up * -525;
        buttonTrf.DOKill();
        
        int currentCount = TargetMoneySaver.GetValue();
        float buyCoefficient = 1.5f;
        // Integer division sorts the purchase count into bands: 0 to 9 uses 1.5, 10 to 19 uses
        // 1.4, 20 to 29 uses 1.3, and 30 or more uses 1.2.
        if (currentCount / 10 >= 3)
        {
            buyCoefficient = 1.2f;
        }
        else if (currentCount / 10 >= 2)
        {
            buyCoefficient = 1.3f;
        }
        else if (currentCount / 10 >= 1)
        {
            buyCoefficient = 1.4f;
        }

        // Price is 500 times the coefficient to the power (count − 1). A count of 1 gives 500 and
        // 2 gives 750. A count of 10 gives about 500 × 1.4^9 ≈ 10330, and a count of 0 gives
        // floor(333.3) = 333. The count is not advanced in this method.
        float lastValue = 500 * Mathf.Pow(buyCoefficient, currentCount - 1);
        int price = Mathf.FloorToInt(lastValue);

        if (Singleton<DataManager>.GetInstance.Money.GetValue() >= price)
        {
            Singleton<DataManager>.GetInstance.Money.PlusValueTextChange(-price);
            
            int newRuneNumer = Random.Range(1, Singleton<DataDictionary>.GetInstance.RuneDataDictionary.Length);
            RuneHaveData tmpRune = new RuneHaveData();
            Singleton<DataManager>.GetInstance.AddRune(tmpRune);
            tmpRune.SetNewRune(newRuneNumer);

            StartCoroutine(GetNewRuneAnimation(newRuneNumer));
            
            Singleton<SoundManager>.GetInstance.btnClick.Play();
        }
        else
        {
            GlobalUIManager.GetInstance.myPopUpTextPoolManager.PopObject().UpText(GlobalUIManager.GetInstance.mainCamTrf.position , LocaleManager.GetInstance.GetValue("System.PopUpMessage.LackGold")); 
            buttonTrf.DOShakeAnchorPos(0.5f, 32, 60);
            Singleton<SoundManager>.GetInstance.btnClickError.Play();
        }
    }
    
    IEnumerator GetNewRuneAnimation(int runeNumber)
    {
        // Input stays locked from the drop until the rune is handed to RuneGetPanel.
        GlobalUIManager.GetInstance.TouchLockerOn();

        Tween dropTween = buttonTrf.DOAnchorPosY(-1200, 0.5f);

        yield return dropTween.WaitForCompletion();
        
        
        // Sprite 0 is the rest sprite, put back after the sequence. Each later stage plays
        // tikSounds[i − 1], so tikSounds needs at least capsuleSprites.Length − 1 entries. Each
        // stage lasts one second.
        for (int i = 1; i < capsuleSprites.Length; i++)
        {
            capsuleRen.sprite = capsuleSprites[i];
            Singleton<SoundManager>.GetInstance.tikSounds[i - 1].Play();
            
            capsuleTrf.DOShakeAnchorPos(0.5f, 32, 60);
            yield return new WaitForSeconds(1f);
        }

        Singleton<SoundManager>.GetInstance.tikBoomSound.Play();
        
        // A white overlay covers the capsule swap and fades out over one second before hiding
        // itself.
        FadeCutton.gameObject.SetActive(true);
        FadeCutton.color = Color.white;
        FadeCutton.DOFade(0, 1f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            FadeCutton.gameObject.SetActive(false);
        });
        
        capsuleRen.sprite = capsuleSprites[0];
        capsuleRen.gameObject.SetActive(false);
        // The capsule is hidden and the rune reveal is shown before input unlocks. The reward
        // sound follows 0.3 seconds later.
        runeGetPanel.SetRuneInformation(runeNumber);
        
        GlobalUIManager.GetInstance.TouchLockerOff();

        yield return new WaitForSeconds(0.3f);
        
        Singleton<SoundManager>.GetInstance.GetSound.Play();
    }

    public void Restore()
    {
        // Undoes the end of GetNewRuneAnimation: the capsule reappears and the button returns to
        // its rest height.
        capsuleRen.gameObject.SetActive(true);
        buttonTrf.anchoredPosition = Vector2.up * -525;
    }

    public void SetPayMode()
    {
        isFreeMode = false;
        payModeObj.SetActive(true);
        freeModeObj.SetActive(false);
    }

    public void SetFreeMode()
    {
        isFreeMode = true;
        payModeObj.SetActive(false);
        freeModeObj.SetActive(true);
    }
}
