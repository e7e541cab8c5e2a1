/*
 * Holds the game's data tables and stat formulas, and saves ownership flags for skills and pets
 * through ObscuredPrefs, keyed by each entry's number. On Awake it numbers hero and monster
 * entries by their array position and registers every buff list. It then loads switch values and
 * turns on the room and battle objects of owned pets. GetPet and LoadPetInformations use the same
 * activation steps, and GetPet also saves ownership. The remaining methods compute level colors,
 * HP, attack, defense and experience.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;

[System.Serializable]
public class skillInformation
{
    public int number;
    public string skillName;
    public SkillPoolManager mySkillPoolManager;

    public bool GetHave()
    {
        return ObscuredPrefs.GetBool("skillHave." + number);
    }
    /// <summary>
    /// Entries that share a number read and write the same saved flag.
    /// </summary>
    public void SetHave(bool value)
    {
        ObscuredPrefs.SetBool("skillHave." + number, value);
    }
}

[System.Serializable]
public class PetInformation
{
    public int number;
    public int price;
    public RoomPet myRoomPet;
    public BattlePet myBattlePet;
    public PetData petData;
    public bool GetHave()
    {
        return ObscuredPrefs.GetBool("PetHave." + number);
    }
    public void SetHave(bool value)
    {
        ObscuredPrefs.SetBool("PetHave." + number, value);
    }
    public void AbilitySet()
    {
        Singleton<BattleManager>.GetInstance.heroBuffInformations.AddBuffInformation(petData);
    }
}

public class DataDictionary : Singleton<DataDictionary>
{
    public bool isKorean;
    public HeroBasicData[] HeroDataDictionary;
    public HeroBasicData[] MonsterDataDictionary;

    public ItemData[] RoomItemDataDictionary;
    public ItemData[] FieldItemDataDictionary;

    public RuneData[] RuneDataDictionary;

    public MultipleBuffData[] BuffDataDictionary;

    public BoolVariable[] switchs;
    public skillInformation[] skillInformations;
    public PetInformation[] petInformations;


    #region 스탯 계산

    public LevelColorInformation[] levelColorInformations;    
    public Sprite[] fightTypeSprites;
    
    /// <summary>
    /// Scans from index 1 and stops at the first entry above myLevel, so entries must be sorted by
    /// targetLevel, and index 0 is the fallback. With target levels 1, 10 and 20 and a level of 15,
    /// entry 1 is chosen.
    /// </summary>
    public Color GetTargetColor(int myLevel)
    {
        int colorIndex = 0;

        for (int i = 1; i < levelColorInformations.Length; i++)
        {
            if (levelColorInformations[i].targetLevel <= myLevel)
                colorIndex = i;
            else
                break;
        }

        return levelColorInformations[colorIndex].colorValue;
    }

    float waeponDamage = 60;
    /// <summary>
    /// Grows linearly from level 1: basicStat 100 and cr 5 at level 3 give 110.
    /// </summary>
    public float GetHPStat(int level, float basicStat, float cr) { return basicStat + cr * (level - 1); }

    public float GetAttackStat(int level, float basicStat, float cr) { return basicStat + cr * (level - 1); }

    public float GetAttackStat(HeroData myHd)
    {

        return myHd.GetAtkStat();
    }

    /// <summary>
    /// A basicStat of 10 at level 6 gives 10 * 2 * 10 / 100 = 2.
    /// </summary>
    public float GetDefenseStat(int level, float basicStat) { return basicStat * 2 * (level + 4) / 100; }


    float[] exp_base = new float[] { 20, 26, 32, 40 };
    /// <summary>
    /// 별 개수에 따른 해당 레벨이 필요로 하는 경험치를 반환해줍니다 단 TargetLevel은 2부터 값을 입력해야 합니다.
    /// </summary>
    public float GetNeedExpForHero(int myStarCount, int TargetLevel)
    {
        float levelRate = 1;
        // TargetLevel / 10 is integer division, so the extra rate steps up once every ten levels.
        // At level 10 it is 1.35 * 1.2 = 1.62, so one star needs 20 * 1.05^8 * 1.62, about 47.9,
        // against about 28.1 at level 9.
        if (TargetLevel >= 10)
        {
            levelRate = 1.35f * Mathf.Pow(1.2f, TargetLevel / 10);
        }

        // Star counts above 4 are clamped to 4, which selects the last (40) base entry.
        // The count must be at least 1.
        if (myStarCount > exp_base.Length)
        {
            myStarCount = exp_base.Length;
        }
        float value = exp_base[myStarCount - 1] * Mathf.Pow(1.05f, TargetLevel - 2) * levelRate;
        return value;
    }

    [Button]
    void Text_Level()
    {
        for (int i = 2; i <= 100; i++)
        {
            print("TargetLevel: " + i + "   NeedExp: " + GetNeedExpForHero(1, i));
        }
    }

    #endregion

    public void LoadSwitchValues()
    {
        for(int i=0; i<switchs.Length; i++)
        {
            switchs[i].LoadSwitchValue();
        }
    }

    public void LoadPetInformations()
    {
        for(int i=0; i<petInformations.Length; i++)
        {
            bool isHave = petInformations[i].GetHave();
            if (isHave)
            {
                if (petInformations[i].petData.isBattlePet)
                {
                    petInformations[i].AbilitySet();
                    petInformations[i].myBattlePet.myObj.SetActive(true);
                }
                petInformations[i].myRoomPet.myObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Marks the pet as owned and applies the same activation as loading. Calling it for a pet that
    /// is already owned passes its data to AddBuffInformation again.
    /// </summary>
    public PetInformation GetPet(int petIndex)
    {
        petInformations[petIndex].SetHave(true);

        if (petInformations[petIndex].petData.isBattlePet)
        {
            petInformations[petIndex].AbilitySet();
            petInformations[petIndex].myBattlePet.myObj.SetActive(true);
        }
        petInformations[petIndex].myRoomPet.myObj.SetActive(true);

        return petInformations[petIndex];
    }

    void Awake()
    {
        // The hero and monster loops start at 1, so entry 0 never gets a unique number, and null
        // slots are skipped.
        base.Awake();

        for (int i = 1; i < HeroDataDictionary.Length; i++)
        {
            if (HeroDataDictionary[i] != null)
                HeroDataDictionary[i].myUniqueNumber = i;
        }

        for (int i = 1; i < MonsterDataDictionary.Length; i++)
        {
            if (MonsterDataDictionary[i] != null)
                MonsterDataDictionary[i].myUniqueNumber = i;
        }

        for (int i = 0; i < BuffDataDictionary.Length; i++)
        {
            BuffDataDictionary[i].myBuffListInformation.BuffDictionaryAdd();
        }

        LoadSwitchValues();
        LoadPetInformations();
    }



    /// <summary>
    /// Returns true at the first owned battle pet; an empty array gives false.
    /// </summary>
    public bool CheckBattlePetHave()
    {
        for(int i=0; i<petInformations.Length; i++)
        {
            if (petInformations[i].petData.isBattlePet && petInformations[i].GetHave())
                return true;
        }
        return false;
    }


    /// <summary>
    /// Any star count other than 1 to 3, including 0 or a negative number, gives 774.
    /// </summary>
    public float GetStarCountOverlapExp(int StarCount)
    {
        float myExp;
        switch(StarCount)
        {
            case 1:
                myExp = 386;
                break;
            case 2:
                myExp = 488;
                break;
            case 3:
                myExp = 620;
                break;
            default:
                myExp = 774;
                break;
        }
        return myExp;
    }
}
