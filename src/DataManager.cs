/*
 * Keeps the player's owned heroes, runes, and room and field item numbers in lists, and saves each
 * list to ObscuredPrefs as a count key plus one key per index. Saving heroes or runes rewrites
 * each slot number to its list index, so removing one shifts every later slot down. Adding an item
 * number also applies its buff at once, so loading the item lists at start restores those buffs.
 * It also totals hero power for the animated power text and serves the debug input fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class DataManager : Singleton<DataManager> {
    /// <summary>
    /// 가지고있지 않으면 장탄 제작에 사용되는 룬 갯수
    /// </summary>
    public RuneHaveData noHaveRune;
    public intAdjuster Money;
    public intAdjuster Diamond;
    public DataDictionary myDataDictionary;
    public DictionaryPanel myDictionaryPanel;
    public RuneSlotsPanel myRuneSlotsPanel;
    public ItemPassivePanel myFieldItemPassivePanel;
    public ItemPassivePanel myBaseItemPassivePanel;
    public List<HeroData> myHaveHeroes;
    public List<RuneHaveData> myHaveRunes;
    public List<int> myRoomHaveItemNumberList;
    public List<int> myFieldHaveItemNumberList;

    /// <summary>
    /// Last total power shown, truncated to int. The animated update in SetTotalPower counts up
    /// from this value.
    /// </summary>
    int lastTotalPower = 0;

    public Text TotalPowerText;
    public MalpoongText HeartMalpoongText;
    public MalpoongText TrainingMalpoongText;
    public MalpoongText GoldMalpoongText;

    /// <summary>
    /// 디버그 영웅 고유번호 입력칸
    /// </summary>
    public InputField myInputField; 
    /// <summary>
    /// 디버그 타임스케일 입력칸
    /// </summary>
    public InputField myInputField2;
    /// <summary>
    /// 디버그 룬 고유번호 입력칸
    /// </summary>
    public InputField myInputField3;
    /// <summary>
    /// 디버그 골드 입력칸
    /// </summary>
    public InputField moneyInputField;
    /// <summary>
    /// 디버그 다이아 입력칸
    /// </summary>
    public InputField DiamondInputField;
    /// <summary>
    /// 기타 관련 스크립터블 오브젝트
    /// </summary>
    public VariousValues variousValues;

    /// <summary>
    /// The item lists load first, so their buffs are applied again through AddFieldItem and
    /// AddRoomItem. Each currency is then passed its own current value with the flag set, which
    /// leaves the amount unchanged. The passive panels are initialised last.
    /// </summary>
    void Start() {
        LoadFieldItemList();
        LoadRoomItemList();
        Money.SetValue(Money.GetValue(),true);
        Diamond.SetValue(Diamond.GetValue(),true);
        myFieldItemPassivePanel.Init();
        myBaseItemPassivePanel.Init();
    }

    /// <summary>
    /// Returns true when no owned hero has this unique number, including when the list is empty.
    /// </summary>
    public bool CheckHeroNotHave(int uniqueHeroNum) {
        for (int i = 0; i < myHaveHeroes.Count; i++) {
            if (uniqueHeroNum == myHaveHeroes[i].myUniqueHeroNumber) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The count is stored first. Each hero's slot number is then reset to its list index before it
    /// saves, so slot N always names the Nth entry.
    /// </summary>
    public void SaveAllHeroData() {
        SaveHeroSlotLength();
        for (int i = 0; i < myHaveHeroes.Count; i++) {
            myHaveHeroes[i].mySlotNumber = i;
            myHaveHeroes[i].SaveAllData();
        }
    }

    /// <summary>
    /// Rebuilds the list from scratch. Each new HeroData gets its slot number before LoadAllData,
    /// so it reads the keys saved for that slot. With a stored count of 3, slots 0, 1 and 2 are
    /// loaded.
    /// </summary>
    public void LoadAllHeroData() {
        myHaveHeroes.Clear();
        for (int i = 0; i < LoadHeroSlotLength(); i++) {
            myHaveHeroes.Add(new HeroData());
            myHaveHeroes[i].mySlotNumber = i;
            myHaveHeroes[i].LoadAllData();
        }
    }

    public void SaveHeroSlotLength() {
        ObscuredPrefs.SetInt("HeroSlotLength", myHaveHeroes.Count);
    }
    public int LoadHeroSlotLength() {
        return ObscuredPrefs.GetInt("HeroSlotLength", myHaveHeroes.Count);
    }

    /// <summary>
    /// Like SaveAllHeroData, this renumbers each rune's RuneSlotNumber to its list index before
    /// that rune saves.
    /// </summary>
    public void SaveAllRuneData() {
        SaveRuneSlotLength();
        for (int i = 0; i < myHaveRunes.Count; i++) {
            myHaveRunes[i].RuneSlotNumber = i;
            myHaveRunes[i].SaveData();
        }
    }

    /// <summary>
    /// Clears the owned runes and reloads one for each stored index, passing the index straight to
    /// LoadData.
    /// </summary>
    public void LoadAllRuneData() {
        myHaveRunes.Clear();
        for (int i = 0; i < LoadRuneSlotLength(); i++) {
            RuneHaveData currentRune = new RuneHaveData();
            myHaveRunes.Add(currentRune);
            currentRune.LoadData(i);
        }
    }

    public void SaveRuneSlotLength() {
        ObscuredPrefs.SetInt("HaveRuneLength", myHaveRunes.Count);
    }
    public int LoadRuneSlotLength() {
        return ObscuredPrefs.GetInt("HaveRuneLength", myHaveRunes.Count);
    }

    public void AddRune(RuneHaveData runeData) {
        myHaveRunes.Add(runeData);
        SaveAllRuneData();
    }

    /// <summary>
    /// A rune equipped on a hero (heroSlotNumber other than -1) is taken off that hero first. After
    /// the rune list is renumbered and saved, every hero saves its equipped runes again.
    /// </summary>
    public void RemoveRune(RuneHaveData runeData) {
        if (runeData.heroSlotNumber != -1) {
            myHaveHeroes[runeData.heroSlotNumber].TakeOffRune(runeData);
        }
        myHaveRunes.Remove(runeData);
        SaveAllRuneData();
        for (int i = 0; i < myHaveHeroes.Count; i++) {
            myHaveHeroes[i].SaveEquipRunes();
        }
    }

    public void LoadDicitionaryPanel() {
        myDictionaryPanel.SetDictionarySlotsActive();
    }

    /// <summary>
    /// Records the item number and applies the item at once. Battle buffs go to the battle
    /// manager's hero buff list, area buffs register through the item itself, and any other kind is
    /// only recorded.
    /// </summary>
    public void AddRoomItem(int itemNumber) {
        myRoomHaveItemNumberList.Add(itemNumber);
        ItemData currentItem = Singleton<DataDictionary>.GetInstance.RoomItemDataDictionary[itemNumber];
        if (currentItem.myItemEnum == ItemEnum.BattleBuff) {
            Singleton<BattleManager>.GetInstance.heroBuffInformations.AddBuffInformation(currentItem);
        }
        else if (currentItem.myItemEnum == ItemEnum.AreaBuff) {
            currentItem.AddAreaBuffInformation();
        }
        
    }

    /// <summary>
    /// Writes the count and one key per index, for example HaveItemNumber0 and HaveItemNumber1 for
    /// two items. Keys beyond the count stay stored but are never read.
    /// </summary>
    public void SaveRoomItemList() {
        ObscuredPrefs.SetInt("HaveItemCount", myRoomHaveItemNumberList.Count);
        for (int i = 0; i < myRoomHaveItemNumberList.Count; i++) {
            ObscuredPrefs.SetInt("HaveItemNumber" + i, myRoomHaveItemNumberList[i]);
        }
    }
    /// <summary>
    /// Appends to the current list without clearing it first. Each entry goes through AddRoomItem,
    /// so its buff is applied again. A missing count reads as 0 and loads nothing.
    /// </summary>
    public void LoadRoomItemList() {
        int length = ObscuredPrefs.GetInt("HaveItemCount");
        for (int i = 0; i < length; i++) {
            AddRoomItem(ObscuredPrefs.GetInt("HaveItemNumber" + i));
        }
    }

    /// <summary>
    /// Scans from the end and compares each owned number's ItemData with the given item using ==.
    /// </summary>
    public bool CheckRoomItemHave(ItemData checkingItem) {
        for (int i = myRoomHaveItemNumberList.Count; i-- > 0;) {
            if (Singleton<DataDictionary>.GetInstance.RoomItemDataDictionary[myRoomHaveItemNumberList[i]] == checkingItem) {
                return true;
            }
        }
        return false;
    }

    public void AddFieldItem(int itemNumber) {
        myFieldHaveItemNumberList.Add(itemNumber);
        ItemData currentItem = Singleton<DataDictionary>.GetInstance.FieldItemDataDictionary[itemNumber];
        if (currentItem.myItemEnum == ItemEnum.BattleBuff) {
            Singleton<BattleManager>.GetInstance.heroBuffInformations.AddBuffInformation(currentItem);
        }
        else if (currentItem.myItemEnum == ItemEnum.AreaBuff) {
            currentItem.AddAreaBuffInformation();
        }

        
    }

    public void SaveFieldItemList() {
        ObscuredPrefs.SetInt("FieldHaveItemCount", myFieldHaveItemNumberList.Count);
        for (int i = 0; i < myFieldHaveItemNumberList.Count; i++) {
            ObscuredPrefs.SetInt("FieldHaveItemNumber" + i, myFieldHaveItemNumberList[i]);
        }
    }
    public void LoadFieldItemList() {
        int length = ObscuredPrefs.GetInt("FieldHaveItemCount");
        for (int i = 0; i < length; i++) {
            AddFieldItem(ObscuredPrefs.GetInt("FieldHaveItemNumber" + i));
        }
    }

    public bool CheckBattleItemHave(ItemData checkingItem) {
        for (int i = myFieldHaveItemNumberList.Count; i-- > 0;) {
            if (Singleton<DataDictionary>.GetInstance.FieldItemDataDictionary[myFieldHaveItemNumberList[i]] == checkingItem) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sums each owned hero's dictionary total stat times that hero's level. Heroes with stat 10 at
    /// level 3 and stat 5 at level 2 give 30 + 10 = 40.
    /// </summary>
    public float GetTotalPower() {
        float power = 0f;
        for (int i = 0; i < myHaveHeroes.Count; i++) {
            power += Singleton<DataDictionary>.GetInstance.HeroDataDictionary[myHaveHeroes[i].myUniqueHeroNumber].GetTotalStat() * myHaveHeroes[i].Level;
        }
        return power;
    }

    public void SetTotalPower(bool isInstant = false) {
        // Instant mode skips the tween and writes the truncated total straight to the text.
        if (isInstant) {
            int power = (int)GetTotalPower();
            lastTotalPower = power;
            TotalPowerText.text = power.ToUnitString();
        }
        else {
            // The tween counts a local copy up from lastTotalPower to the new total over 0.3
            // seconds, updating the text every step; lastTotalPower then holds the new total, so
            // the next tween starts from it.
            int lastPower = lastTotalPower;
            lastTotalPower = (int)GetTotalPower();
            DOTween.To(() => lastPower, x => lastPower = x, lastTotalPower, 0.3f).OnUpdate(() => TotalPowerText.text = lastPower.ToUnitString()).OnComplete(() => TotalPowerText.text = lastPower.ToUnitString());
        }
    }

    /// <summary>
    /// Returns the list index of the owned hero with this unique number. When no hero matches it
    /// returns 0, the same value as the first slot.
    /// </summary>
    public int GetSlotNumberByDictionaryNumber(int num) {
        for (int i = 0; i < Singleton<DataManager>.GetInstance.myHaveHeroes.Count; i++) {
            if (Singleton<DataManager>.GetInstance.myHaveHeroes[i].myUniqueHeroNumber == num) {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Runs only while the flight area is not full. The typed number must lie from 1 up to one less
    /// than the hero dictionary length, and a hero already owned is ignored. int.Parse throws on
    /// text that is not a whole number.
    /// </summary>
    public void DebugAddHero() {
        if (!AreaManager.GetInstance.flightArea.CheckFull()) {
            int num = int.Parse(myInputField.text);
            if (num >= 1 && num < Singleton<DataDictionary>.GetInstance.HeroDataDictionary.Length) {
                for (int i = 0; i < myHaveHeroes.Count; i++) {
                    if (myHaveHeroes[i].myUniqueHeroNumber == num) {
                        return;
                    }
                }
                AddHero(num);
            }

        }
    }

    /// <summary>
    /// Returns false when the number is outside 1 to dictionary length minus one, and also after
    /// adding a new hero. It returns true only when the hero is already owned, and in that case
    /// nothing changes.
    /// </summary>
    public bool AddHero(int heroIndex, bool LoadPanel = true) {
        if (heroIndex < 1 || heroIndex >= Singleton<DataDictionary>.GetInstance.HeroDataDictionary.Length) {
            return false;
        }
        else {
            for (int i = 0; i < Singleton<DataManager>.GetInstance.myHaveHeroes.Count; i++) {
                if (Singleton<DataManager>.GetInstance.myHaveHeroes[i].myUniqueHeroNumber == heroIndex) {
                    return true;
                }
            }
            // The new hero starts in the dictionary state and goes into the shelter by its index
            // as the last entry. It then gets full HP, and all heroes are saved before the new
            // icon shows and, when LoadPanel is true, the dictionary panel refreshes.
            HeroData newHeroData = new HeroData();
            newHeroData.myUniqueHeroNumber = heroIndex;
            Singleton<DataManager>.GetInstance.myHaveHeroes.Add(newHeroData);
            newHeroData.myState = HeroRoomState.InDictionary;
            AreaManager.GetInstance.myShelter.AddHeroToShelter(Singleton<DataManager>.GetInstance.myHaveHeroes.Count - 1);
            Singleton<DataManager>.GetInstance.myHaveHeroes[Singleton<DataManager>.GetInstance.myHaveHeroes.Count - 1].SetHpFull();
            Singleton<DataManager>.GetInstance.SaveAllHeroData();

            Singleton<GlobalUIManager>.GetInstance.NewIconOn();

            if (LoadPanel) {
                Singleton<DataManager>.GetInstance.LoadDicitionaryPanel();
            }
            return false;
        }
    }

    /// <summary>
    /// The rune is added and saved, which assigns its slot number, before SetNewRune sets its rune
    /// number.
    /// </summary>
    public void AddRune(int runeNumber) {
        RuneHaveData runeHaveData = new RuneHaveData();
        AddRune(runeHaveData);
        runeHaveData.SetNewRune(runeNumber);
    }

    /// <summary>
    /// int.Parse accepts only whole time scales, such as 2 for double speed.
    /// </summary>
    public void DebugTimeScaleChange() {
        Time.timeScale = int.Parse(myInputField2.text);
    }

    /// <summary>
    /// Accepts numbers from 1 up to the rune dictionary length minus one, then refreshes the rune
    /// slot panel.
    /// </summary>
    public void DebugAddRune() {
        int num = int.Parse(myInputField3.text);
        if (num >= 1 && num < Singleton<DataDictionary>.GetInstance.RuneDataDictionary.Length) {
            RuneHaveData newRouneHaveData = new RuneHaveData();
            AddRune(newRouneHaveData);
            newRouneHaveData.SetNewRune(num);
            myRuneSlotsPanel.RenewalSlots();
        }
    }

    /// <summary>
    /// Adds the typed amount to gold through PlusValue with the flag set. DebugAddDiamond does the
    /// same for diamonds.
    /// </summary>
    public void DebugAddMoney() {
        int num = int.Parse(moneyInputField.text);

        Singleton<DataManager>.GetInstance.Money.PlusValue(num, true);
    }

    public void DebugAddDiamond() {
        int num = int.Parse(DiamondInputField.text);

        Singleton<DataManager>.GetInstance.Diamond.PlusValue(num, true);
    }
}
