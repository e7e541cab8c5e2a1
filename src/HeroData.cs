/*
 * Holds one hero's or monster's runtime state, persists each field through ObscuredPrefs under
 * keys prefixed by mySlotNumber, and derives stats from the DataDictionary entry chosen by
 * isMonster and myUniqueHeroNumber. LoadAllData and SaveAllData run every per-field load and save
 * in one pass. Equipped runes sit in three slots. Equipping or removing one updates the buff,
 * compatibility, damage-ability and special collections, so stat queries read totals without
 * rescanning the slots. Experience gain drives LevelUp, which rescales HP, saves, and refreshes
 * the dictionary, achievement and room views.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;

[System.Serializable]
public class HeroData : System.IComparable<HeroData>
{
    /// <summary>
    /// Key into HeroDataDictionary or MonsterDataDictionary, chosen by isMonster; GetName,
    /// GetMyBasicData and the stat getters all index with it.
    /// </summary>
    public int myUniqueHeroNumber = 1;
    /// <summary>
    /// When true, names and stats come from MonsterDataDictionary, and SaveNowHp and LoadNowHp
    /// return without doing anything.
    /// </summary>
    public bool isMonster = false;
    /// <summary>
    /// Prefix of every ObscuredPrefs key this class writes, so slot 3 stores its level under
    /// "3Level"; EquipRune also passes it to runes as their owner.
    /// </summary>
    public int mySlotNumber = 0;
    public int Level = 1;
    public HeroRoomState myState;
    /// <summary>
    /// Set only by LoadMyState from the saved room X position; the save methods read the live
    /// position from myRoomHero instead.
    /// </summary>
    public float Xposi = 0;
    public float nowHP;
    public float nowExp;
    public float nowMinePercent;
    public float nowTrainingPercent;
    public float nowHealingPercent;
    /// <summary>
    /// May be null; the save methods skip the position when it is, but LevelUp calls it whenever
    /// myState is not InDictionary.
    /// </summary>
    public RoomHeroes myRoomHero = null;
    public BattleUnit myBattleHero = null;
    public mineMalpoongState lastMalPoongState = mineMalpoongState.Nothing;

    public bool isDead = false;
    /// <summary>
    /// The constructor fixes this at three slots; a slot whose RuneSlotNumber is -1 counts as
    /// empty.
    /// </summary>
    public RuneHaveData[] equipRunesData; //착용중인 룬 데이터
    public BuffStatInformations buffStatInformations; //룬으로 주어지는 버프 값들을 수치화 시킨 자료구조입니다.
    public StatCompatibilityInformations CompatibilityInformations; //룬으로 주어지는 상성 값들을 수치화 시킨 자료구조 입니다.
    /// <summary>
    /// Changed only through ReadRuneInformation and EraseRuneInformation, so it stays in step with
    /// the equipped runes.
    /// </summary>
    public List<SpecialAbitlity> damageAbilitys;
    public HashSet<string> specialRuneHashSets;

    public HeroData()
    {
        specialRuneHashSets = new HashSet<string>();
        damageAbilitys = new List<SpecialAbitlity>();
        buffStatInformations = new BuffStatInformations();
        // BuffDictionaryAdd fills the per-type entries that ReadRuneInformation and GetBuffValue
        // index into directly.
        buffStatInformations.BuffDictionaryAdd(false);
        CompatibilityInformations = new StatCompatibilityInformations();
        CompatibilityInformations.BuffDictionaryAdd(false);
        // Each of the three slots gets its own RuneHaveData from initRuneData, so slot checks
        // never dereference null.
        equipRunesData = new RuneHaveData[3];
        initRuneData();
    }

    /// <summary>
    /// Replaces every slot with a new RuneHaveData without touching the buff totals, so effects of
    /// runes equipped before the call stay counted.
    /// </summary>
    public void initRuneData()
    {
        for(int i=0;i<equipRunesData.Length;i++)
        {
            equipRunesData[i] = new RuneHaveData();
        }
    }

    public void SaveUniqueHeroNumber()
    {
        ObscuredPrefs.SetInt(mySlotNumber + "myUniqueHeroNumber", myUniqueHeroNumber);
    }

    public void LoadUniqueHeroNumber()
    {
        myUniqueHeroNumber = ObscuredPrefs.GetInt(mySlotNumber + "myUniqueHeroNumber");
    }

    public void SaveMyState()
    {
        // Also writes the room X position under the same key SaveXPosi uses, and LoadMyState
        // restores both values.
        ObscuredPrefs.SetInt(mySlotNumber + "myState", (int)myState);
        if(myRoomHero != null)
        {
            ObscuredPrefs.SetFloat(mySlotNumber + "myRoomPositionX", myRoomHero.transform.position.x);
        }


    }

    public void SaveXPosi()
    {
        if (myRoomHero != null)
        {
            ObscuredPrefs.SetFloat(mySlotNumber + "myRoomPositionX", myRoomHero.transform.position.x);
        }

    }

    public void LoadMyState()
    {
        myState = (HeroRoomState)ObscuredPrefs.GetInt(mySlotNumber + "myState");
        Xposi = ObscuredPrefs.GetFloat(mySlotNumber + "myRoomPositionX");
        //mySlotNumber이 영웅의 고유 번호처럼 사용되소 있다.
    }

    /// <summary>
    /// Orders heroes by Level ascending; equal levels compare as 0, so the sort decides their
    /// relative order.
    /// </summary>
    public int CompareTo(HeroData obj)
    {
        if(obj.Level > Level)
        {
            return -1;
        }
        else if(obj.Level < Level )
        {
            return 1;
        }
        return 0;
    }


    public void SaveLevel()
    {
        ObscuredPrefs.SetInt(mySlotNumber + "Level", Level);
    }

    public void LoadLevel()
    {
        // Falls back to level 1 when no level has been saved, so a fresh hero never computes stats
        // at level 0.
        Level = ObscuredPrefs.GetInt(mySlotNumber + "Level",1);
    }
    public void SaveNowHp()
    {
        // Monsters keep HP only in memory; their nowHP is never persisted or restored.
        if (isMonster == true)
            return;
        ObscuredPrefs.SetFloat(mySlotNumber + "nowHP", nowHP);
    }

    public void LoadNowHp()
    {
        if (isMonster == true)
            return;
        nowHP =  ObscuredPrefs.GetFloat(mySlotNumber + "nowHP");
    }

    public void SaveNowExp()
    {
        ObscuredPrefs.SetFloat(mySlotNumber + "nowExp", nowExp);
    }

    public void LoadNowExp()
    {
        nowExp = ObscuredPrefs.GetFloat(mySlotNumber + "nowExp");
    }

    public void SaveNowMinePercent()
    {
        ObscuredPrefs.SetFloat(mySlotNumber + "nowMinePercent", nowMinePercent);
    }

    public void LoadNowMinePercent()
    {
        nowMinePercent = ObscuredPrefs.GetFloat(mySlotNumber + "nowMinePercent");
    }

    public void SaveNowTrainingPercent()
    {
        ObscuredPrefs.SetFloat(mySlotNumber + "nowTrainingPercent", nowTrainingPercent);
    }

    public void LoadNowTrainingPercent()
    {
        nowTrainingPercent = ObscuredPrefs.GetFloat(mySlotNumber + "nowTrainingPercent");
    }

    public void SaveNowHealingPercent()
    {
        ObscuredPrefs.SetFloat(mySlotNumber + "nowHealingPercent", nowHealingPercent);
    }

    public void LoadNowHealingPercent()
    {
        nowHealingPercent = ObscuredPrefs.GetFloat(mySlotNumber + "nowHealingPercent");
    }

    public string GetName()
    {
        if (isMonster == true )
        {
            return Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[myUniqueHeroNumber].HeroNameKey;
        }
        else
        {
            return Singleton<DataDictionary>.GetInstance.HeroDataDictionary[myUniqueHeroNumber].HeroNameKey;
        }
    }

    public void LoadAllData()
    {
        // LoadEquipRunes adds rune effects to the totals without clearing them first, so calling
        // LoadAllData twice on one instance counts each equipped rune twice.
        LoadUniqueHeroNumber();
        LoadIsDead();
        LoadMyState();
        LoadLevel();
        LoadNowHp();
        LoadNowExp();
        LoadNowMinePercent();
        LoadNowTrainingPercent();
        LoadNowHealingPercent();
        LoadNowMineMalpoongState();
        LoadEquipRunes();
    }

    public void SaveAllData()
    {
        // Writes every persisted field under this hero's slot prefix in one pass.
        SaveUniqueHeroNumber();
        SaveIsDead();
        SaveMyState();
        SaveLevel();
        SaveNowHp();
        SaveNowExp();
        SaveNowMinePercent();
        SaveNowTrainingPercent();
        SaveNowHealingPercent();
        SaveNowMineMalpoongState();
        SaveEquipRunes();
    }

    public void LevelUp()
    {

        if (isDead == false)
        {
            // Keeps the same missing HP across the level change, against the next level's full
            // HP.
            float HpAmountDiff = GetFullHp() - nowHP;

            // For example, full HP 100 and nowHP 70 give a gap of 30; if the next level's full HP
            // is 120, the hero ends at 90. Dead heroes skip this and keep their HP.
            nowHP = GetFullHp(Level + 1) - HpAmountDiff;
            SaveNowHp();
        }

        // Incremented only after the HP rescale, because GetFullHp() above must still read the old
        // level.
        Level++;

        // Refreshes the dictionary slot indexed by myUniqueHeroNumber with the new level before it
        // is saved.
        Singleton<DataManager>.GetInstance.myDictionaryPanel.dictionarySlots[myUniqueHeroNumber].SetStat(this);
        SaveLevel();
        TrackingLevel();

        // Heroes shown only in the dictionary have no room object to update.
        if (myState!= HeroRoomState.InDictionary)
        {
            myRoomHero.LevelTextSet();
        }
    }

    public void TrackingLevel()
    {
        // Reports the current level to the achievement slot indexed by myUniqueHeroNumber.
        Singleton<GameManager>.GetInstance.achievementsPanel.heroAchievementSlots[myUniqueHeroNumber].TrackingHeroLevel(this);
    }

    public float GetNeedExpValue()
    {

       // Experience needed to reach the next level, looked up by PowerStarCount and Level + 1;
       // AddExpPoint and GetExpPercent use the same lookup.
       return Singleton<DataDictionary>.GetInstance.GetNeedExpForHero(GetMyBasicData().PowerStarCount, Level + 1);
    }

    public int GetDyingMoneyValue()
    {
        // For example, money 100 and moneyCr 20 at level 4 give 100 + 3 * 20 = 160; at level 1
        // only the base money is returned.
        return GetMyBasicData().money + (Level-1) * GetMyBasicData().moneyCr;
    }

    public HeroBasicData GetMyBasicData()
    {
        if (isMonster == true)
        {
            return Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[myUniqueHeroNumber];
        }

        return Singleton<DataDictionary>.GetInstance.HeroDataDictionary[myUniqueHeroNumber];
    }

    public float GetFullHp()
    {
        // Full HP at the current level, computed from base HP and its growth rate HPCr.
        return Singleton<DataDictionary>.GetInstance.GetHPStat(Level, GetMyBasicData().HP, GetMyBasicData().HPCr);
    }

    /// <summary>
    /// Same formula at any given level; LevelUp uses it to preview the next level's full HP.
    /// </summary>
    public float GetFullHp( int Level)
    {
        return Singleton<DataDictionary>.GetInstance.GetHPStat(Level, GetMyBasicData().HP, GetMyBasicData().HPCr);
    }


    public float GetAtkStat()
    {
        // Attack goes through the same GetHPStat growth formula, fed with Attack and AttackCr.
        return Singleton<DataDictionary>.GetInstance.GetHPStat(Level, GetMyBasicData().Attack, GetMyBasicData().AttackCr);
    }

    public float GetAtkStat(int Level)
    {
        return Singleton<DataDictionary>.GetInstance.GetHPStat(Level, GetMyBasicData().Attack, GetMyBasicData().AttackCr);
    }

    public float GetAtkStat2()
    {
        return GetAtkStat();
    }

    public float GetAtkStat2(int Level)
    {
        return GetAtkStat();
    }

    public float GetAtkSpeedStat()
    {
        // Attack speed comes straight from the basic data and does not scale with level.
        return GetMyBasicData().AttackSpeed;
    }

    public float GetAtkSpeedStat(int Level)
    {
        return GetMyBasicData().AttackSpeed;
    }




    public float GetDefStat()
    {

        // Defense scales with level from the base Defense value alone, with no growth-rate field.
        if(isMonster == true)
        return Singleton<DataDictionary>.GetInstance.GetDefenseStat(Level, Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[myUniqueHeroNumber].Defense);

        return Singleton<DataDictionary>.GetInstance.GetDefenseStat(Level,Singleton<DataDictionary>.GetInstance.HeroDataDictionary[myUniqueHeroNumber].Defense);
    }

    public float GetDefStat(int Level)
    {
        if (isMonster == true)
            return Singleton<DataDictionary>.GetInstance.GetDefenseStat(Level, Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[myUniqueHeroNumber].Defense);

        return Singleton<DataDictionary>.GetInstance.GetDefenseStat(Level, Singleton<DataDictionary>.GetInstance.HeroDataDictionary[myUniqueHeroNumber].Defense);
    }

    public void SetHpFull()
    {
        nowHP = GetFullHp();
    }

    public bool HpValuePlus(float addValue)//검사는 항상 밖에서 해줘야함 밖에서 HP바를갱신
    {
        //상한 제한
        float fullHp = GetFullHp();
        // Returns true whenever the result hits a bound. With full 100 and nowHP 90, +20 clamps to
        // 100 and returns true. With nowHP 10, -15 clamps to 0 and returns true. With nowHP 50,
        // -20 gives 30 and returns false.
        if(nowHP+addValue >= GetFullHp())
        {
            nowHP = fullHp;
            return true;
        }

        //하한 제한
        if(nowHP+addValue <=0)
        {
            nowHP = 0;
            return true;
        }

        nowHP += addValue;
        return false;

    }

    public bool HpValuePlusPercent(float addValuePercent)//검사는 항상 밖에서 해줘야함 밖에서 HP바를갱신
    {
        float fullHp = GetFullHp();
        // The argument is a fraction of full HP, so 0.1 with full HP 200 adds 20; clamping and the
        // return value match HpValuePlus.
        float addValue = addValuePercent * GetFullHp();

        if (nowHP + addValue >= GetFullHp())
        {
            nowHP = fullHp;
            return true;
        }

        //하한 제한
        if (nowHP + addValue <= 0)
        {
            nowHP = 0;
            return true;
        }

        nowHP += addValue;
        return false;
    }

    public bool AddExpPoint(float addExpValue)
    {
        // needExp is read at the old level before LevelUp runs, so the surplus below is measured
        // against the level just finished.
        float needExp = Singleton<DataDictionary>.GetInstance.GetNeedExpForHero(GetMyBasicData().PowerStarCount, Level + 1);
        if (nowExp + addExpValue >= needExp)
        {
            LevelUp();
            float surplusExp = nowExp + addExpValue - needExp;
            nowExp = 0;
            // Recursion spends the leftover experience, allowing several level-ups from one gain.
            // With need 100 and nowExp 80, adding 50 levels up once and re-adds 30 against the
            // next requirement.
            AddExpPoint(surplusExp);
            // Only the level-up path saves experience here; a gain that does not level up changes
            // nowExp in memory only.
            SaveNowExp();
            return true;
        }
        nowExp += addExpValue;
        return false;
    }

    public float GetExpPercent()
    {
        // Fraction of the way to the next level, so 45 of 60 needed gives 0.75.
        return nowExp / Singleton<DataDictionary>.GetInstance.GetNeedExpForHero(GetMyBasicData().PowerStarCount, Level + 1);
    }

    public bool addMinePercent(float addPercent)
    {
        // Progress is a fraction capped at 1: 0.95 plus 0.1 stores 1 and returns true. The
        // training and healing methods below follow the same rule.
        nowMinePercent += addPercent;
        if (nowMinePercent >= 1)
        {
            nowMinePercent = 1;
            return true;
        }
        return false;
    }

    public bool AddTrainingPercent(float addPercent)
    {
        nowTrainingPercent += addPercent;

        if(nowTrainingPercent >= 1)
        {
            nowTrainingPercent = 1;
            return true;
        }

        return false;
    }

    public bool AddHealingPercent(float addPercent)
    {
        nowHealingPercent += addPercent;
        if (nowHealingPercent >= 1)
        {
            nowHealingPercent = 1;
            return true;
        }

        return false;
    }


    public void SaveNowMineMalpoongState()
    {
        ObscuredPrefs.SetInt(mySlotNumber + "lastMalPoongState", (int)lastMalPoongState);
    }

    public void LoadNowMineMalpoongState()
    {
        // Casts the stored int back to mineMalpoongState; nothing checks that the value is a
        // defined member.
        lastMalPoongState = (mineMalpoongState)ObscuredPrefs.GetInt(mySlotNumber + "lastMalPoongState");
    }

    public void SetMineMalpoong()
    {
        // One roll is compared against both thresholds in order, so the silver value acts as a
        // cumulative bound. With gold 0.1 and silver 0.4, a roll of 0.05 gives Gold, 0.3 gives
        // Silver and 0.7 gives Bronze.
        float rand = Random.Range(0.0f, 1.0f);

        if (rand <= AreaManager.GetInstance.mineArea.GetGoldLuckValue(this)) // 골드
        {
            lastMalPoongState = mineMalpoongState.Gold;
        }
        else if (rand <= AreaManager.GetInstance.mineArea.GetSilverLuckValue(this)) // 실버
        {
            lastMalPoongState = mineMalpoongState.Silver;
        }
        else // 브론즈
        {
            lastMalPoongState = mineMalpoongState.Bronze;
        }

        // The result is saved at once, so it survives a reload.
        SaveNowMineMalpoongState();
    }

    public void SetDead()
    {
        // Persisted immediately rather than waiting for SaveAllData.
        isDead = true;
        SaveIsDead();
    }

    public void SetNotDead()
    {
        isDead = false;
        SaveIsDead();
    }

    public void SaveIsDead()
    {
        ObscuredPrefs.SetBool(mySlotNumber + "isDead", isDead);
    }

    public void LoadIsDead()
    {
        // Defaults to alive when no flag has been saved.
        isDead = ObscuredPrefs.GetBool(mySlotNumber + "isDead", false);
    }

    /// <summary>
    /// 지정한 룬 칸에 룬을 장착합니다.
    /// </summary>
    /// <param name="targetIndex"></param>
    /// <param name="runeData"></param>
    public void EquipRune(int targetIndex, RuneHaveData runeData)
    {
        //만약에 장착을  깬다면
        if (equipRunesData[targetIndex].RuneSlotNumber != -1)
        {
            //장착 슬롯 번호 -1로 바뀌고 그 장착중으로 되어있던 룬~
            equipRunesData[targetIndex].heroSlotNumber = -1;
            //데이터 세이브
            equipRunesData[targetIndex].SaveData();
            //어디선가 룬을 땟네요?
            EraseRuneInformation(equipRunesData[targetIndex]);
        }
        // 이루너 장착중입니다.
        runeData.SetHeroSlotNumber(mySlotNumber);
        // 장착한 곳에 이거 들어가요
        equipRunesData[targetIndex] = runeData;
        //장착 저장
        SaveEquipRunes();
        //이루너에 있었다고~
        ReadRuneInformation(runeData);
    }

    /// <summary>
    /// 비어있는 룬 칸에 룬을 장착합니다.
    /// </summary>
    /// <param name="runeData"></param>
    public void EquipRune(RuneHaveData runeData)
    {
        // Searches only the first PowerStarCount slots, capped at 3, so a hero with PowerStarCount
        // 2 can fill only slots 0 and 1; the first slot whose RuneSlotNumber is -1 is used.
        int emptyIndex = -1;
        int limit = GetMyBasicData().PowerStarCount;
        if (limit > 3)
        {
            limit = 3;
        }
        for (int i = 0; i < limit; i++)
        {
            if (equipRunesData[i].RuneSlotNumber == -1)
            {
                emptyIndex = i;
                break;
            }
        }
        if (emptyIndex == -1)
        {
            // With no free slot, a pop-up text appears at the main camera position and the rune is
            // not equipped.
            Singleton<GlobalUIManager>.GetInstance.myPopUpTextPoolManager.PopObject().UpText(Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position.GetV3Z0(),
            "가득참");
        }
        else
        {
            //만약에 장착을  깬다면
            if (equipRunesData[emptyIndex].RuneSlotNumber != -1)
            {
                //장착 슬롯 번호 -1로 바뀌고 그 장착중으로 되어있던 룬~
                equipRunesData[emptyIndex].heroSlotNumber = -1;
                //데이터 세이브
                equipRunesData[emptyIndex].SaveData();
                //어디선가 룬을 땟네요?
                EraseRuneInformation(equipRunesData[emptyIndex]);
            }
            // 이루너 장착중입니다.
            runeData.SetHeroSlotNumber(mySlotNumber);
            // 장착한 곳에 이거 들어가요
            equipRunesData[emptyIndex] = runeData;
            //장착 저장
            SaveEquipRunes();
            //이루너에 있었다고~
            ReadRuneInformation(runeData);
        }
    }

    // 스탯 정보 루틴을 찾습니다.
    private void ReadRuneInformation(RuneHaveData TargetRuneData)
    {
        // Adds one rune's effect to the matching aggregate by type. Buff and compatibility runes
        // add their value to the per-type entry, damage-ability runes append to the list, and
        // special runes add their string to the set. Other types, such as Wave, are not
        // aggregated.
        RuneData runeData = TargetRuneData.GetRuneData();
        if (runeData.myRuneTypeEnum == RuneTypeEnum.Buff)
        {
            buffStatInformations.BuffStatTypeDictionary[runeData.buffStatType].AddIBuff(runeData.buffValue);
        }
        else if (runeData.myRuneTypeEnum == RuneTypeEnum.Compatibility)
        {
            CompatibilityInformations.BuffStatTypeDictionary[runeData.CompatibilityType].AddIBuff(runeData.CompatibilityValue);
        }
        else if (runeData.myRuneTypeEnum == RuneTypeEnum.DamageAbility)
        {
            damageAbilitys.Add(runeData.myDamageAbility);
        }
        else if (runeData.myRuneTypeEnum == RuneTypeEnum.Special)
        {
            specialRuneHashSets.Add(runeData.specialString);
        }
    }

    // 스탯 정보 루틴을 제거합니다.
    private void EraseRuneInformation(RuneHaveData TargetRuneData)
    {
        // Mirror of ReadRuneInformation; a rune's effect must be erased with the same data it was
        // read with, or the totals drift. Because specialRuneHashSets is a set, removing one rune
        // drops its string even if another equipped rune carries the same one.
        RuneData runeData = TargetRuneData.GetRuneData();
        if (runeData.myRuneTypeEnum == RuneTypeEnum.Buff)
        {
            buffStatInformations.BuffStatTypeDictionary[runeData.buffStatType].RemoveIBuff(runeData.buffValue);
        }
        else if (runeData.myRuneTypeEnum == RuneTypeEnum.Compatibility)
        {
            CompatibilityInformations.BuffStatTypeDictionary[runeData.CompatibilityType].RemoveIBuff(runeData.CompatibilityValue);
        }
        else if (runeData.myRuneTypeEnum == RuneTypeEnum.DamageAbility)
        {
            // List.Remove drops only the first equal entry, so two identical damage abilities need
            // two removals.
            damageAbilitys.Remove(runeData.myDamageAbility);
        }
        else if (runeData.myRuneTypeEnum == RuneTypeEnum.Special)
        {
            specialRuneHashSets.Remove(runeData.specialString);
        }
    }

    // 룬을 장착 해제합니다.
    public void TakeOffRune(RuneHaveData runeHaveData)
    {
        // Matches by reference, so only the exact RuneHaveData instance in a slot is removed; that
        // slot then points at DataManager's shared noHaveRune object.
        for (int i = 0; i < equipRunesData.Length; i++)
        {
            if (equipRunesData[i] == runeHaveData)
            {
                runeHaveData.heroSlotNumber = -1;
                EraseRuneInformation(equipRunesData[i]);
                equipRunesData[i] = Singleton<DataManager>.GetInstance.noHaveRune;
            }
        }
        // Saves all slots even when the rune was not found.
        SaveEquipRunes();
    }

    public void SaveEquipRunes()
    {
        for (int i = 0; i < equipRunesData.Length; i++) {
            // Stores each slot's RuneSlotNumber under keys such as "3equipRunesNumber.0";
            // LoadEquipRunes reads them back as indexes into DataManager.myHaveRunes.
            ObscuredPrefs.SetInt(mySlotNumber + "equipRunesNumber." + i, equipRunesData[i].RuneSlotNumber);
        }
    }

    public void LoadEquipRunes()
    {
        if (equipRunesData == null)
        {
            return;
        }

        for (int i = 0; i < equipRunesData.Length; i++)
        {
            // A value of -1, which is also the fallback for a missing key, leaves the slot as it
            // is; any other value indexes myHaveRunes, and that rune's effect is added to the
            // totals.
            int equipRunesNumber = ObscuredPrefs.GetInt(mySlotNumber + "equipRunesNumber." + i, -1);
            if(equipRunesNumber != -1)
            {
                equipRunesData[i] = Singleton<DataManager>.GetInstance.myHaveRunes[equipRunesNumber];
                ReadRuneInformation(Singleton<DataManager>.GetInstance.myHaveRunes[equipRunesNumber]);
            }
            
        }
    }

    // runeNumber 구별 하여 중복 기능 판단.
    public bool CheckHaveRune(int runeNum)
    {
        // Matches by runeNumber, whereas CheckEquipRune matches RuneSlotNumber, which identifies
        // one specific owned rune.
        for (int i = 0; i < equipRunesData.Length; i++)
        {
            if (equipRunesData[i].runeNumber == runeNum)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckEquipRune(int runeSlotNum)
    {
        for (int i = 0; i < equipRunesData.Length; i++)
        {
            if (equipRunesData[i].RuneSlotNumber == runeSlotNum)
            {
                return true;
            }
        }
        return false;
    }

    // 버프값들을 가져옴, 게임매니저의 isBuff와 함께 버프량 체크
    public float GetBuffValue(StatType statType)
    {
        // Reads the total that ReadRuneInformation and EraseRuneInformation keep for this stat
        // type.
        return buffStatInformations.BuffStatTypeDictionary[statType].GetBuffValue();
    }

    // 상성값을 가져옴, 게임매니저의 isBuff와 함께 버프량 체크
    public float GetComparibilityValue(FightType fightType)
    {
        return CompatibilityInformations.BuffStatTypeDictionary[fightType].GetBuffValue();
    }

    //역룬 값을 가져옴.
    public float CheckSpecialRuneValue(string key)
    {
        // Wave runes are read here on demand instead of being aggregated. The float values of
        // every equipped Wave rune whose stringValue equals key are summed, so matching runes of
        // 0.1 and 0.2 give 0.3, and no match gives 0.
        float returnValue = 0;

        for(int i=0;i< equipRunesData.Length; i++)
        {
            if(equipRunesData[i].runeNumber != -1 && equipRunesData[i].GetRuneData().myRuneTypeEnum == RuneTypeEnum.Wave && key.Equals(equipRunesData[i].GetRuneData().waveValue.stringValue))
            {
                returnValue += equipRunesData[i].GetRuneData().waveValue.floatValue;
            }
        }
        return returnValue;
    }

}
