/*
 * Drives a hero encyclopedia screen: a scrolling grid of DictionarySlot objects indexed by hero
 * dictionary number, plus a detail pane for one hero. SetDictionarySlotsActive lights up the slots
 * of owned heroes and moves them to the front, and PositionSet scrolls the grid toward one slot.
 * SetInformationUI fills the pane from an owned hero and tweens the stats from the hero shown
 * before, whose myHaveHeroes index is kept in targetNumber. SetInformationUnknown shows a black
 * silhouette with "???" stats and sets targetNumber to -1, so the next SetInformationUI writes its
 * values at once instead of tweening.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine.EventSystems;

public class DictionaryPanel : MonoBehaviour
{
    public CharRunePanel charRunePanel;

    public DictionarySlot sampleSlot;
    /// <summary>
    /// Indexed by hero dictionary number; after MakeSlots its length equals
    /// HeroDataDictionary.Length and element 0 stays null.
    /// </summary>
    public DictionarySlot[] dictionarySlots;//0번은 사용하지 않는 슬롯. 본딘이랑 안 엮일라고

    public RectTransform targetParent;

    public ExplainMalpoong skillViews;
    public ExplainMalpoong passiveViews;

    public ScrollRect heroDicScrollRect;

    public Image fightTypeIcon;
    public LocaleTextChanger nameText;
    public Text lvText;
    public Text HpText;
    public Text AtkText;
    public Text DefText;
    public Text AtkSpeedText;

    public Image heroImage;
    public Animator heroAnim;

    public RectTransform heroAnimTrf;

    public HeroData heroData;

    /// <summary>
    /// Index into myHaveHeroes of the hero in the detail pane, or -1 after SetInformationUnknown;
    /// SetInformationTextDir treats it as the starting hero of its stat tween.
    /// </summary>
    public int targetNumber = 0;

    public GameObject[] Stars;
    public RectTransform expGageRtrf;
    private float lastExpValue;
    /// <summary>
    /// Width of the exp bar when full; the bar's width is fullVar times the exp fraction, and its
    /// height is always 30.
    /// </summary>
    float fullVar = 338.5f;
    
    
    private void Start() {
        // Needs at least one owned hero; with targetNumber still 0, the first call tweens hero 0
        // onto itself, so the values simply appear.
        SetInformationUI(0);
    }

    public void SetDictionarySlotsActive()
    {
        for (int i = 0; i < Singleton<DataManager>.GetInstance.myHaveHeroes.Count; i++)
        {

            // Each owned hero's myUniqueHeroNumber selects its slot, so the unique numbers must
            // lie within 1..dictionarySlots.Length-1; slots not reached keep their silhouette
            // state.
            dictionarySlots[Singleton<DataManager>.GetInstance.myHaveHeroes[i].myUniqueHeroNumber].SetSlotActive(Singleton<DataManager>.GetInstance.myHaveHeroes[i]);
        }
        SortHeroSlots();
    }

    public void SortHeroSlots()
    {
        int siblingIndex = 0;
        // Active slots take sibling indices 0, 1, 2... in dictionary order, so with slots 2 and 5
        // active they become children 0 and 1; inactive slots keep their relative order behind
        // them.
        for (int i = 1; i < dictionarySlots.Length; i++)
        {
            if (dictionarySlots[i].isActive)
            {
                dictionarySlots[i].myTrf.SetSiblingIndex(siblingIndex++);
            }
        }
    }

    public void PositionSet(int targetN) {
        SortHeroSlots();
        float positionNumber;
        // Vertical distance from slot 1 down to the target slot, e.g. slot 1 at y -100 and the
        // target at -700 gives 600, which becomes the content offset; offsets above 1830 are
        // capped at 1830, with no lower bound.
        positionNumber = dictionarySlots[1].myTrf.anchoredPosition.y - dictionarySlots[targetN].myTrf.anchoredPosition.y;
        if (positionNumber >= 1830)
        {
            targetParent.anchoredPosition = Vector2.up * 1830;
        }
        else
        {
            targetParent.anchoredPosition = Vector2.up * positionNumber;
        }
    }

    [Button]
    public void MakeSlots() {
        for (int i = 1; i < dictionarySlots.Length; i++)
        {
            DestroyImmediate(dictionarySlots[i].gameObject);
        }
        dictionarySlots = new DictionarySlot[Singleton<DataDictionary>.GetInstance.HeroDataDictionary.Length];
        for (int i = 1; i < dictionarySlots.Length; i++) {
            dictionarySlots[i] = Instantiate(sampleSlot, transform);
            dictionarySlots[i].transform.parent = targetParent.transform;
            // SetSlot starts each new slot as an inactive silhouette; SetDictionarySlotsActive
            // turns owned ones on later.
            dictionarySlots[i].SetSlot(i);
            dictionarySlots[i].gameObject.SetActive(true);
        }
    }

    public void SetInformationUI(int slotNumber) {
        // slotNumber is an index into myHaveHeroes, not a dictionary number; DictionarySlot
        // translates between the two.
        heroData = Singleton<DataManager>.GetInstance.myHaveHeroes[slotNumber];
        gameObject.SetActive(true);

        nameText.SetText(heroData.GetName());
        var basicData = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[heroData.myUniqueHeroNumber];

        SetStarCount(basicData.PowerStarCount);
        heroAnimTrf.anchoredPosition = basicData.dSlotPivot;
        // Borrows the animator controller from the hero's object in AreaManager, indexed by the
        // same unique number.
        heroAnim.runtimeAnimatorController  = AreaManager.GetInstance.myRoomHeroes[heroData.myUniqueHeroNumber].poolObject.HeroAnimator.runtimeAnimatorController;
        heroImage.color = Color.white;
        heroImage.sprite =  basicData.icon;
        heroImage.SetNativeSize();

        skillViews.SetSkillView(heroData.GetMyBasicData());
        passiveViews.SetPassiveView(heroData.GetMyBasicData());

        fightTypeIcon.sprite = Singleton<DataDictionary>.GetInstance.fightTypeSprites[(int)heroData.GetMyBasicData().myFightType];
        fightTypeIcon.SetNativeSize();
        
        // Must run before targetNumber is updated, because the previous value is the hero the
        // stats tween from.
        SetInformationTextDir(targetNumber, slotNumber);
        targetNumber = slotNumber;

        // Keeps the rune panel on the same owned hero and refreshes its hero view only while that
        // view is in use.
        charRunePanel.TargetSlotNumber = slotNumber;
        if (charRunePanel.isHeroPanel)
        {
            charRunePanel.runeSlotsPanel.SetHeroPanel(slotNumber);
        }
    }

    /// <summary>
    /// starCount must not exceed Stars.Length or the second loop goes out of range.
    /// </summary>
    private void SetStarCount(int starCount)
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(false);
        }

        for (int i = 0; i < starCount; i++)
        {
            Stars[i].SetActive(true);
        }
    }

    /// <summary>
    /// Plays levelUpValue full fills of the exp bar and then a partial fill to afterPercentage,
    /// blocking touches for the whole run. Each fill takes 0.3 s unless the total would exceed 1 s:
    /// with levelUpValue 2 there are 3 steps of 0.3 s and a 0.9 s lock, and with levelUpValue 4 the
    /// step shrinks to 1/5 = 0.2 s and the lock is 1 s. heroData.Level must already hold the level
    /// reached after the gain.
    /// </summary>
    public void LevelGageDir(int levelUpValue, float afterPercentage) {
        float maxDuration = 1;

        float basicTime = 0.3f;

        if ((levelUpValue + 1) * basicTime > maxDuration) {
            basicTime = maxDuration / (levelUpValue + 1);
            Singleton<GlobalUIManager>.GetInstance.TouchLockerOn(maxDuration);
        } else {
            Singleton<GlobalUIManager>.GetInstance.TouchLockerOn((levelUpValue + 1) * basicTime);
        }

        // Shared by all completion callbacks and raised after each one, so with Level 7 and
        // levelUpValue 2 the first completion tweens stats 5→6 and the second 6→7.
        int levelAddByGage = 0;
        for (int i = 0; i < levelUpValue; i++) {
             // Fills are staggered basicTime apart; each completion resets the bar and tweens
             // stats up one level.
             expGageRtrf.DOSizeDelta(new Vector2(fullVar, 30), basicTime, false).SetDelay(basicTime * i).OnComplete(() => {
                expGageRtrf.sizeDelta = Vector2.up * 30;
                SetInformationTextDirByLevel(heroData.Level - levelUpValue + levelAddByGage, heroData.Level - levelUpValue + levelAddByGage + 1, basicTime);
                levelAddByGage++;
            });
        }
             // Starts after every full fill has finished and been reset to width 0, so the bar
             // rises from empty to afterPercentage of fullVar.
             expGageRtrf.DOSizeDelta(new Vector2(afterPercentage * fullVar, 30), basicTime, false).SetDelay(basicTime * levelUpValue);
         
    }

    public void SetInformationTextDir(int beforeNumber, int afterNumber)
    {
        var afterHero = Singleton<DataManager>.GetInstance.myHaveHeroes[afterNumber];
        // With no hero shown before (-1), every field and the exp bar are written directly,
        // without tweens.
        if (beforeNumber == -1) {
            lvText.text = "Lv. " + afterHero.Level;
            HpText.text = ((int)afterHero.GetFullHp()).ToString();
            AtkText.text = ((int)afterHero.GetAtkStat2()).ToString();
            DefText.text = ((int)afterHero.GetDefStat()).ToString();
            AtkSpeedText.text = afterHero.GetAtkSpeedStat().ToString();
            expGageRtrf.sizeDelta = new Vector2(fullVar * (afterHero.nowExp / afterHero.GetNeedExpValue()), 30);
            return;
        }

        var beforeHero = Singleton<DataManager>.GetInstance.myHaveHeroes[beforeNumber];
        heroImage.color = Color.white;
        int levelNum = beforeHero.Level;
        int HpNum = (int)beforeHero.GetFullHp();
        float AtkNum = beforeHero.GetAtkStat2();
        int DefNum = (int)beforeHero.GetDefStat();
        float SpeedNum = beforeHero.GetAtkSpeedStat();
        // The bar first jumps to the previous hero's exp fraction so the tween below starts from
        // it.
        expGageRtrf.sizeDelta = new Vector2(fullVar * (beforeHero.nowExp / beforeHero.GetNeedExpValue()), 30);

        expGageRtrf.DOSizeDelta(new Vector2(fullVar * (afterHero.nowExp / afterHero.GetNeedExpValue()), 30), 0.3f, false);
        DOTween.To(() => levelNum, x => levelNum = x, afterHero.Level, 0.3f).OnUpdate(() => {
            lvText.text = "Lv. " + levelNum;
        });
        DOTween.To(() => HpNum, x => HpNum = x, (int)afterHero.GetFullHp(), 0.3f).OnUpdate(() => {
            HpText.text = HpNum.ToString();
        });
        DOTween.To(() => AtkNum, x => AtkNum = x, afterHero.GetAtkStat2(), 0.3f).OnUpdate(() => {
            // Attack shows no decimals from 1 upward and up to two below 1, e.g. 12.7 gives "13"
            // and 0.456 gives "0.46".
            if (AtkNum >= 1)
            {
                AtkText.text = string.Format("{0:0}", AtkNum);
            }else
            {
                AtkText.text = string.Format("{0:0.##}", AtkNum);
            }
        });
        DOTween.To(() => DefNum, x => DefNum = x, (int)afterHero.GetDefStat(), 0.3f).OnUpdate(() => {
            DefText.text = DefNum.ToString();
        });
        DOTween.To(() => SpeedNum, x => SpeedNum = x, afterHero.GetAtkSpeedStat(), 0.3f).OnUpdate(() => {
            AtkSpeedText.text  = string.Format("{0:0.#}",SpeedNum);
        });
    }

    /// <summary>
    /// Same stat tween as SetInformationTextDir, but both ends are read from heroData at two levels
    /// rather than from two heroes, and the exp bar is left alone.
    /// </summary>
    public void SetInformationTextDirByLevel(int beforeLevel, int afterLevel, float dur = 0.3f) {
        heroImage.color = Color.white;
        int levelNum = beforeLevel;
        int HpNum = (int)heroData.GetFullHp(beforeLevel);
        float AtkNum = heroData.GetAtkStat2(beforeLevel);
        int DefNum = (int)heroData.GetDefStat(beforeLevel);
        float SpeedNum = heroData.GetAtkSpeedStat(beforeLevel);

        DOTween.To(() => levelNum, x => levelNum = x, afterLevel, dur).OnUpdate(() => {
            lvText.text = "Lv. " + levelNum;
        });
        DOTween.To(() => HpNum, x => HpNum = x, (int)heroData.GetFullHp(afterLevel), dur).OnUpdate(() => {
            HpText.text = HpNum.ToString();
        });
        DOTween.To(() => AtkNum, x => AtkNum = x, heroData.GetAtkStat2(afterLevel), dur).OnUpdate(() => {
            if (AtkNum >= 1)
            {
                AtkText.text = string.Format("{0:0}", AtkNum);
            }else
            {
                AtkText.text = string.Format("{0:0.##}", AtkNum);
            }
        });
        DOTween.To(() => DefNum, x => DefNum = x, (int)heroData.GetDefStat(afterLevel), dur).OnUpdate(() => {
            DefText.text = DefNum.ToString();
        });
        DOTween.To(() => SpeedNum, x => SpeedNum = x, heroData.GetAtkSpeedStat(afterLevel), dur).OnUpdate(() => {
            AtkSpeedText.text  = string.Format("{0:0.#}",SpeedNum);
        });
    }

    /// <summary>
    /// dicNum is a dictionary number, so every value comes from HeroDataDictionary and the empty
    /// exp bar reflects that no owned hero backs this view.
    /// </summary>
    public void SetInformationUnknown(int dicNum) {
        expGageRtrf.sizeDelta = new Vector2(0, 30);
        gameObject.SetActive(true);
        nameText.myText.text = "???";
        lvText.text = "???";
        HpText.text = "???";
        AtkText.text = "???";
        DefText.text = "???";
        AtkSpeedText.text = "???";
        var basicData = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[dicNum];

        SetStarCount(basicData.PowerStarCount);
        heroAnimTrf.anchoredPosition = basicData.dSlotPivot;
        heroAnim.runtimeAnimatorController  = AreaManager.GetInstance.myRoomHeroes[dicNum].poolObject.HeroAnimator.runtimeAnimatorController;
        // Black tint turns the icon into a silhouette for a hero not yet owned.
        heroImage.color = Color.black;
        heroImage.sprite =  basicData.icon;
        heroImage.SetNativeSize();

        skillViews.SetSkillView(basicData);
        passiveViews.SetPassiveView(basicData);

        fightTypeIcon.sprite = Singleton<DataDictionary>.GetInstance.fightTypeSprites[(int)basicData.myFightType];
        fightTypeIcon.SetNativeSize();

        targetNumber = -1;
    }
}
