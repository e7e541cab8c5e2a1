/*
 * Runs a rune-equipment screen with two parts: a pooled, scrollable list with one slot per owned
 * rune, and a preview of one hero with up to three rune sockets. SetHeroPanel fills the preview
 * from DataManager and DataDictionary and shares the chosen hero index with charRunePanel.
 * Choosing a socket turns on a select mode that dims the screen and any runes the hero can't use,
 * and locks panel swiping. EquipRune then fills the remembered socket, ends the mode and refreshes
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Sirenix.OdinInspector;
using UnityEngine.Events;

public class RuneSlotsPanel : MonoBehaviour
{
    public CharRunePanel charRunePanel;    
    public RectTransform myTrf;

    public RectTransform contentsTrf;
    public RuneSlot poolObject;
    public List<RuneSlot> poolList;  
    public Image fightTypeIcon;

    public List<RuneSlot> activeRuneSlotList;
    int settingIndex;
    int targetHeroSlotNumber;

    public RectTransform heroPreviewTrf;
    public Animator HeroAnim;
    public Image heroImage;
    public LocaleTextChanger nameText;
    public Text levelText;
    [FoldoutGroup("RuneSlots")]
    public GameObject[] RuneMaskSlotObjs;
    [FoldoutGroup("RuneSlots")]
    public Image[] RuneMaskSlots;
    [FoldoutGroup("RuneSlots")]
    public Image[] SlotItemImages;
    public HeroData heroData;
    public GameObject[] Stars;

    public bool isRuneSettingMode;
    int TargetSlot;
    public Image[] RuneMasks;

    /// <summary>
    /// Takes the oldest pooled slot (index 0) when one exists. Only an empty poolList makes it
    /// instantiate a new copy of poolObject under contentsTrf.
    /// </summary>
    public RuneSlot PopObject()
    {

        RuneSlot tempObject;
        if (poolList.Count == 0)
        {
            tempObject = GameObject.Instantiate(poolObject, contentsTrf);
        }
        else
        {
            tempObject = poolList[0];
            poolList.RemoveAt(0);
        }
        return tempObject;
    }
    public void PushObject(RuneSlot pushedObject)
    {
        poolList.Add(pushedObject);
    }

    #region slot management
    /// <summary>
    /// Full rebuild: disables every active slot, then pops one slot per owned rune and sets each
    /// slot's sibling index to its rune index, so the on-screen order matches myHaveRunes. The
    /// count is read first because the loop shrinks the list by removing from its front.
    /// </summary>
    public void RenewalSlots()
    {
        var removeCount = activeRuneSlotList.Count;
        SetHeroPanel(charRunePanel.TargetSlotNumber);
        for (int i = 0; i < removeCount; i++)
        {
            activeRuneSlotList[0].DisableObject();
            activeRuneSlotList.RemoveAt(0);
        }
        for(int i = 0; i < DataManager.GetInstance.myHaveRunes.Count; i++)
        {                       
            activeRuneSlotList.Add(PopObject().SetRuneSlot(i));
            activeRuneSlotList[i].myTrf.SetSiblingIndex(i);           
        }
    }
    /// <summary>
    /// Rebinds the existing slots to rune indices 0..n-1 without popping or disabling any. It
    /// expects activeRuneSlotList to hold at least one slot per owned rune already, as it does
    /// after RenewalSlots.
    /// </summary>
    public void RenewalSlots2()
    {
        SetHeroPanel(charRunePanel.TargetSlotNumber);
        for (int i = 0; i < DataManager.GetInstance.myHaveRunes.Count; i++)
        {
            activeRuneSlotList[i].SetRuneSlot(i);
        }
    }
    public RuneSlot AddRuneSlot()
    {
        RuneSlot tempIconSlot = PopObject().SetRuneSlot(activeRuneSlotList.Count);
        activeRuneSlotList.Add(tempIconSlot);       
        tempIconSlot.SetAlpha0();
        return tempIconSlot;
    }
    #endregion
    #region position Tools    
    /// <summary>
    /// Scrolls the content once the list is taller than 744 units, adding 120. Example: first slot
    /// at y 0 and last at y -1000 give a distance of 1000, so the content moves to y 1000 - 744 +
    /// 120 = 376.
    /// </summary>
    public void PositionSet()
    {
        float distance = activeRuneSlotList[0].myTrf.anchoredPosition.y - activeRuneSlotList[activeRuneSlotList.Count - 1].myTrf.anchoredPosition.y;
        if (distance > 744)
        {
            contentsTrf.anchoredPosition = Vector2.up * (distance - 744f + 120f);
        }
    }
    #endregion

    public void RuneSettingModeOn(int index)
    {
        settingIndex = index;
    }
    /// <summary>
    /// Also activates the panel and writes the chosen index into charRunePanel.TargetSlotNumber,
    /// which both RenewalSlots methods read, so the two indices stay in step.
    /// </summary>
    public void SetHeroPanel(int slotNumber)
    {
        heroData = DataManager.GetInstance.myHaveHeroes[slotNumber];
        gameObject.SetActive(true);

        #region SetMainHeroPanel     
        nameText.SetText(heroData.GetName());
        levelText.text = "Lv. " + heroData.Level;
        fightTypeIcon.sprite = DataDictionary.GetInstance.fightTypeSprites[(int)heroData.GetMyBasicData().myFightType];
        fightTypeIcon.SetNativeSize();
        var basicData = DataDictionary.GetInstance.HeroDataDictionary[heroData.myUniqueHeroNumber];
        SetStarCount(basicData.PowerStarCount);

        var tempStarCount = basicData.PowerStarCount;
        #endregion

        #region SetSlot        
        // At most three sockets exist, so a hero with more power stars still gets three sockets.
        // SetStarCount above uses the unclamped count for the star icons.
        if (tempStarCount > 3)
            tempStarCount = 3;
       
        // Copies the animator controller from the room's instance of the same hero, so AreaManager
        // must hold an entry for this hero number.
        HeroAnim.runtimeAnimatorController = AreaManager.GetInstance.myRoomHeroes[heroData.myUniqueHeroNumber].poolObject.HeroAnimator.runtimeAnimatorController;

        heroImage.sprite = basicData.icon;
        heroPreviewTrf.anchoredPosition = basicData.dSlotPivot;
        heroImage.SetNativeSize();

        targetHeroSlotNumber = slotNumber;
        charRunePanel.TargetSlotNumber = targetHeroSlotNumber;
        if (!charRunePanel.isHeroPanel)
        {
            charRunePanel.heroDictionaryInfoPanel.SetInformationUI(slotNumber);
        }

        for (int i = 0; i < tempStarCount; i++)
        {
            RuneMaskSlotObjs[i].gameObject.SetActive(true);
        }
        // Counts down from socket 2 to hide the unused sockets. With 1 star, socket 0 stays shown
        // while 2 and then 1 are hidden. With 3 stars this loop does not run.
        for (int i = 2; i >= tempStarCount; i--)
        {
            RuneMaskSlotObjs[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < tempStarCount; i++)
        {
            // A rune number of -1 marks an empty socket, whose item image is hidden.
            if (heroData.equipRunesData[i].runeNumber == -1)
            {
                SlotItemImages[i].gameObject.SetActive(false);
            }
            else
            {
                SlotItemImages[i].gameObject.SetActive(true);
                SlotItemImages[i].sprite = DataDictionary.GetInstance.RuneDataDictionary[heroData.equipRunesData[i].runeNumber].icon;
                SlotItemImages[i].SetNativeSize();
            }                
        }

        #endregion
    }

    private void SetStarCount(int sc)
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(false);
        }
        for (int i = 0; i < sc; i++)
        {
            Stars[i].SetActive(true);
        }
    }

    /// <summary>
    /// The socket comes from TargetSlot, stored by SetRuneSelectModeOn, so select mode must be
    /// entered first.
    /// </summary>
    public void EquipRune(int runeIndex)
    {                 
        RuneHaveData targetRuneHaveData = DataManager.GetInstance.myHaveRunes[runeIndex];
        DataManager.GetInstance.myHaveHeroes[targetHeroSlotNumber].EquipRune(TargetSlot, targetRuneHaveData);       
        SetRuneSelectModeOff();
        RenewalSlots2();
    }

    
    public void SetHeroBefore()
    {
        SoundManager.GetInstance.displaySwapSound.Play();
        if (targetHeroSlotNumber - 1 >= 0)
        {
            SetHeroPanel(--targetHeroSlotNumber);
        }
        else
        {
            SetHeroPanel(DataManager.GetInstance.myHaveHeroes.Count - 1);
        }
    }
    public void SetHeroNext()
    {
        SoundManager.GetInstance.displaySwapSound.Play();
        if (targetHeroSlotNumber + 1 < DataManager.GetInstance.myHaveHeroes.Count)
        {
            SetHeroPanel(++targetHeroSlotNumber);

        }
        else
        {
            SetHeroPanel(0);
        }
    }

    /// <summary>
    /// A second call while select mode is on exits it, whatever index is passed.
    /// </summary>
    public void SetRuneSelectMode(int index)
    {
        if(isRuneSettingMode)
        {
            SetRuneSelectModeOff();
        }
        else
        {
            SetRuneSelectModeOn(index);
        }
    }

    /// <summary>
    /// A RuneSlotNumber of -1 means the socket is empty, and the call returns before saving or
    /// playing a sound. After a removal, the rune data and every hero's equipped runes are saved.
    /// </summary>
    public void TakeOffRuneSlot(int index)
    {
        var targetRune = heroData.equipRunesData[index];

        if (targetRune.RuneSlotNumber == -1) return;

        heroData.TakeOffRune(targetRune);

        DataManager.GetInstance.SaveAllRuneData();

        for (int i = 0; i < DataManager.GetInstance.myHaveHeroes.Count; i++)
        {
            DataManager.GetInstance.myHaveHeroes[i].SaveEquipRunes();
        }

        RenewalSlots2();
        SoundManager.GetInstance.equipSound.Play();
        
    }

    void SetRuneSelectModeOn(int index)
    {
        isRuneSettingMode = true;
        TargetSlot = index;
        RuneMaskOn(index);
      
        GlobalUIManager.GetInstance.swipePanels.SwipePanelLockOn();
    }
    void SetRuneSelectModeOff()
    {
        isRuneSettingMode = false;       
        RuneMaskOff();
        GlobalUIManager.GetInstance.swipePanels.SwipePanelLockOff();
    }


    /// <summary>
    /// Fades every mask in to 0.8 alpha over 0.3 seconds, except the chosen socket's mask, so that
    /// socket stays visible. A slot is dimmed when its fight type is neither the hero's nor All, or
    /// when the rune can't overlap and the hero already holds that rune number.
    /// </summary>
    public void RuneMaskOn(int targetIndex)
    {
        for (int i = 0; i < RuneMasks.Length; i++)
        {
            RuneMasks[i].gameObject.SetActive(true);
            RuneMasks[i].SetAlpha(0);
            RuneMasks[i].DOFade(0.8f, 0.3f).SetEase(Ease.Linear);
        }
        RuneMaskSlots[targetIndex].gameObject.SetActive(false);

        var runeSlotListCount = activeRuneSlotList.Count;
        for (int i = 0; i < runeSlotListCount; i++)
        {
            RuneData info = DataManager.GetInstance.myHaveRunes[activeRuneSlotList[i].mySlotIndex].GetRuneData();          
            HeroBasicData Hinfo = DataDictionary.GetInstance.HeroDataDictionary[DataManager.GetInstance.myHaveHeroes[targetHeroSlotNumber].myUniqueHeroNumber];
            
            if (info.CanUseFightType != Hinfo.myFightType && info.CanUseFightType != FightType.All)
            {
                activeRuneSlotList[i].FadeImageOn();
            }
            else if(info.isCantOverlap && DataManager.GetInstance.myHaveHeroes[targetHeroSlotNumber].CheckHaveRune(DataManager.GetInstance.myHaveRunes[activeRuneSlotList[i].mySlotIndex].runeNumber))
            {
                activeRuneSlotList[i].FadeImageOn();
            }
        }
    }
    /// <summary>
    /// Masks are deactivated only if select mode is still off when a fade ends, so re-entering the
    /// mode during the fade keeps them shown.
    /// </summary>
    public void RuneMaskOff()
    {
        for (int i = 0; i < RuneMasks.Length; i++)
        {
            RuneMasks[i].DOFade(0, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
             {
                 if (!isRuneSettingMode)
                 {
                     for (int j = 0; j < RuneMasks.Length; j++)
                     {
                         RuneMasks[j].gameObject.SetActive(false);
                     }
                 }
             });
        }
        var runeSlotListCount = activeRuneSlotList.Count;
        for (int i = 0; i < runeSlotListCount; i++)
        {
            activeRuneSlotList[i].FadeImageOff();
            
        }
    }
}
