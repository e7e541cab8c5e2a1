/*
 * Keeps running totals of stat buffs, keyed by fight type, stat type and star level.
 * BuffListInformation is the leaf: it records each added value beside a running sum, so reading a
 * total needs no loop. BuffInformations nests these per fight type and per stat, plus four star
 * buckets, and sums a hero's own type with the All entry and its star bucket. BuffInformations2
 * keeps one list per fight type and per star level, with no split by stat. BuffDictionaryAdd must
 * run before any add, remove or lookup, since each of these goes through the dictionaries it
 * builds.
 */
using System.Collections.Generic;


[System.Serializable]
public class BuffListInformation
{
    /// <summary>
    /// Every value added so far, one entry per AddIBuff call, kept so one matching value can later
    /// be removed.
    /// </summary>
    public List<float> IBuffList;
    /// <summary>
    /// Running sum of IBuffList, updated by AddIBuff, RemoveIBuff and BuffClear rather than
    /// recomputed.
    /// </summary>
    public float IBuffValue;


    public float GetBuffValue()
    {
        return IBuffValue;
    }

    /// <summary>
    /// Replaces the list with an empty one but leaves IBuffValue as it is; BuffClear resets both.
    /// </summary>
    public void Init()
    {
        IBuffList = new List<float>();
    }

    public void AddIBuff(float targetValue)
    {
        IBuffList.Add(targetValue);
        IBuffValue += targetValue;
    }
    /// <summary>
    /// Removes only the first entry equal to targetValue and subtracts it once: [5, 5, 3] with a
    /// total of 13 becomes [5, 3] and 8. With no equal entry, nothing changes.
    /// </summary>
    public void RemoveIBuff(float targetValue)
    {

        for(int i = 0,max = IBuffList.Count;i<max;i++)
        {
            if(targetValue == IBuffList[i])
            {
                IBuffList.RemoveAt(i);
                IBuffValue -= targetValue;
                // Stopping here matters: after RemoveAt the list is shorter than max, so going on
                // would read past its end.
                break;
            }
        }
    }
    public void BuffClear()
    {
        IBuffList.Clear();
        IBuffValue = 0;
    }

}


[System.Serializable]
public class BuffStatInformations
{
    /// <summary>
    /// Built by BuffDictionaryAdd over the same four objects as the named fields, so a change made
    /// through either is seen by both.
    /// </summary>
    public Dictionary<StatType, BuffListInformation> BuffStatTypeDictionary;
    public BuffListInformation HpBuffListInformation;
    public BuffListInformation AttackBuffListInformation;
    public BuffListInformation AttackSpeedListInformation;
    public BuffListInformation DefenseBuffListInformation;

    /// <summary>
    /// Creates fresh, empty lists for attack, attack speed, defense and HP and maps each StatType
    /// to one; calling it again discards every buff held.
    /// </summary>
    public void BuffDictionaryAdd(bool check= false)
    {
        BuffStatTypeDictionary = new Dictionary<StatType, BuffListInformation>();

        //공격력증가
        AttackBuffListInformation = new BuffListInformation();
        AttackBuffListInformation.Init();
        BuffStatTypeDictionary.Add(StatType.Atk, AttackBuffListInformation);

        //공격속도증가
        AttackSpeedListInformation = new BuffListInformation();
        AttackSpeedListInformation.Init();
        BuffStatTypeDictionary.Add(StatType.AtkSpeed, AttackSpeedListInformation);

        //방어력증가
        DefenseBuffListInformation = new BuffListInformation();
        DefenseBuffListInformation.Init();
        BuffStatTypeDictionary.Add(StatType.Def, DefenseBuffListInformation);

        //체력증가
        HpBuffListInformation = new BuffListInformation();
        HpBuffListInformation.Init();
        BuffStatTypeDictionary.Add(StatType.HP, HpBuffListInformation);


    }
}

[System.Serializable]
public class StatCompatibilityInformations
{
    /// <summary>
    /// BuffDictionaryAdd rebuilds this map with three new empty lists for Warrior, Ranger and Tank,
    /// dropping any earlier values.
    /// </summary>
    public Dictionary<FightType, BuffListInformation> BuffStatTypeDictionary;
    public BuffListInformation WarriorCompatibilityInformation;
    public BuffListInformation RangerCompatibilityInformation;
    public BuffListInformation TankCompatibilityInformation;


    public void BuffDictionaryAdd(bool check = false)
    {
        BuffStatTypeDictionary = new Dictionary<FightType, BuffListInformation>();

        WarriorCompatibilityInformation = new BuffListInformation();
        WarriorCompatibilityInformation.Init();
        BuffStatTypeDictionary.Add(FightType.Warrior, WarriorCompatibilityInformation);

        RangerCompatibilityInformation = new BuffListInformation();
        RangerCompatibilityInformation.Init();
        BuffStatTypeDictionary.Add(FightType.Ranger, RangerCompatibilityInformation);

        TankCompatibilityInformation = new BuffListInformation();
        TankCompatibilityInformation.Init();
        BuffStatTypeDictionary.Add(FightType.Tank, TankCompatibilityInformation);
    }


}
[System.Serializable]
public class BuffInformations
{
    public Dictionary<FightType, BuffStatInformations> BuffFightTypeDictionary;
    public BuffStatInformations GlobalBuffInformations;
    public BuffStatInformations TankBuffInformations;
    public BuffStatInformations WarriorBuffInformations;
    public BuffStatInformations RangerBuffInformations;
    /// <summary>
    /// Buckets for star levels 1 to 4, stored at star level minus one; reads with higher star
    /// counts use the last bucket.
    /// </summary>
    public BuffStatInformations[] starBuffStatInformations = new BuffStatInformations[4];

    /// <summary>
    /// Builds the fight-type map over the existing Global, Tank, Warrior and Ranger objects and has
    /// each of them, and every star bucket, rebuild its stat lists. It does not create these
    /// objects, so each must already be set.
    /// </summary>
    public void BuffDictionaryAdd()
    {
        BuffFightTypeDictionary = new Dictionary<FightType, BuffStatInformations>();
        BuffFightTypeDictionary.Add(FightType.All, GlobalBuffInformations);
        GlobalBuffInformations.BuffDictionaryAdd();

        BuffFightTypeDictionary.Add(FightType.Tank, TankBuffInformations);
        TankBuffInformations.BuffDictionaryAdd();

        BuffFightTypeDictionary.Add(FightType.Warrior, WarriorBuffInformations);
        WarriorBuffInformations.BuffDictionaryAdd();

        BuffFightTypeDictionary.Add(FightType.Ranger, RangerBuffInformations);
        RangerBuffInformations.BuffDictionaryAdd();

        for (int i = 0; i < starBuffStatInformations.Length; i++)
        {
            starBuffStatInformations[i].BuffDictionaryAdd();
        }
    }
    /// <summary>
    /// Throws KeyNotFoundException if either type is missing from the maps, as every dictionary
    /// indexer lookup in this class does.
    /// </summary>
    public BuffListInformation GetBuffListInformation(FightType fightType, StatType statType)
    {
        return BuffFightTypeDictionary[fightType].BuffStatTypeDictionary[statType];
    }

    public BuffListInformation GetBuffListInformation(HeroBasicData heroBasicData)
    {
        return GetBuffListInformation(heroBasicData.buffFightType, heroBasicData.buffStatType);
    }



    public void AddBuffInformation(HeroBasicData heroBasicData)
    {
        AddBuffInformation(heroBasicData.buffFightType, heroBasicData.buffStatType, heroBasicData.buffValue);
    }

    public void AddBuffInformation(FightType fightType, StatType buffStatType, float buffValue)
    {
        BuffFightTypeDictionary[fightType].BuffStatTypeDictionary[buffStatType].AddIBuff(buffValue);
    }

    /// <summary>
    /// A TargetStarCount of -1 marks a fight-type buff; any other value is a star level, so 2 adds
    /// to the second star bucket.
    /// </summary>
    public void AddBuffInformation(ItemData itemData)
    {
        if (itemData.TargetStarCount == -1)
        {
            AddBuffInformation(itemData.buffFightType, itemData.buffStatType, itemData.buffValue);
        }
        else
        {
            AddStarBuffInformation(itemData.TargetStarCount, itemData.buffStatType, itemData.buffValue);
        }
    }

    public void AddBuffInformation(PetData petData)
    {
        AddBuffInformation(petData.buffFightType, petData.buffStatType, petData.buffValue);
    }

    public void RemoveBuffInformation(HeroBasicData heroBasicData)
    {
        BuffFightTypeDictionary[heroBasicData.buffFightType].BuffStatTypeDictionary[heroBasicData.buffStatType].RemoveIBuff(heroBasicData.buffValue);
    }
    public void RemoveBuffInformation(FightType fightType, StatType buffStatType, float buffValue)
    {
        BuffFightTypeDictionary[fightType].BuffStatTypeDictionary[buffStatType].RemoveIBuff(buffValue);
    }

    /// <summary>
    /// A hero's total is its own fight type, the All entry and the bucket for its PowerStarCount.
    /// It reads by myFightType, while the HeroBasicData add and remove overloads use buffFightType
    /// and buffStatType.
    /// </summary>
    public float GetBuffValue(HeroBasicData heroBasicData,StatType statType)
    {
        return GetBuffValue(heroBasicData.myFightType, statType) + GetStarBuffValue(heroBasicData.PowerStarCount, statType);
    }


    /// <summary>
    /// Adds the All entry's total for the same stat, so 10 Warrior attack buff plus 5 global gives
    /// a Warrior 15.
    /// </summary>
    public float GetBuffValue(FightType fightType, StatType statType)
    {
        return (BuffFightTypeDictionary[fightType].BuffStatTypeDictionary[statType].GetBuffValue() + BuffFightTypeDictionary[FightType.All].BuffStatTypeDictionary[statType].GetBuffValue());
    }

    /// <summary>
    /// Star counts above 4 read the last bucket, so 6 reads index 3; starCount must be at least 1,
    /// since 0 would index -1.
    /// </summary>
    public float GetStarBuffValue(int starCount, StatType statType)
    {
        if (starCount > starBuffStatInformations.Length)
        {
            starCount = starBuffStatInformations.Length;
        }
        return starBuffStatInformations[starCount - 1].BuffStatTypeDictionary[statType].GetBuffValue();
    }
    /// <summary>
    /// Unlike the read above, this does not clamp, so starCount must be 1 to 4.
    /// </summary>
    public void AddStarBuffInformation(int starCount, StatType buffStatType, float buffValue)
    {
        starBuffStatInformations[starCount - 1].BuffStatTypeDictionary[buffStatType].AddIBuff(buffValue);
    }




}



[System.Serializable]
public class BuffInformations2
{

    /// <summary>
    /// Rebuilt by each BuffDictionaryAdd call over the four serialized lists.
    /// </summary>
    public Dictionary<FightType, BuffListInformation> BuffFightTypeDictionary;
    public BuffListInformation GlobalBuffInformations;
    public BuffListInformation TankBuffInformations;
    public BuffListInformation WarriorBuffInformations;
    public BuffListInformation RangerBuffInformations;
    public BuffListInformation[] StarBuffInformations = new BuffListInformation[4];

    /// <summary>
    /// Empties the four per-type lists in place, so their IBuffList must already exist, then maps
    /// them by fight type and replaces every star bucket with a new empty list.
    /// </summary>
    public void BuffDictionaryAdd()
    {


        BuffFightTypeDictionary = new Dictionary<FightType, BuffListInformation>();

        GlobalBuffInformations.BuffClear();
        TankBuffInformations.BuffClear();
        WarriorBuffInformations.BuffClear();
        RangerBuffInformations.BuffClear();


        BuffFightTypeDictionary.Add(FightType.All, GlobalBuffInformations);
        BuffFightTypeDictionary.Add(FightType.Tank, TankBuffInformations);
        BuffFightTypeDictionary.Add(FightType.Warrior, WarriorBuffInformations);
        BuffFightTypeDictionary.Add(FightType.Ranger, RangerBuffInformations);

        for(int i = 0;i< StarBuffInformations.Length;i++)
        {
            StarBuffInformations[i] = new BuffListInformation();
            StarBuffInformations[i].Init();
            StarBuffInformations[i].BuffClear();
        }

    }

    public void AddBuffInformation(FightType fightType, float buffValue)
    {
        BuffFightTypeDictionary[fightType].AddIBuff(buffValue);
    }

    public void RemoveBuffInformation(FightType fightType, float buffValue)
    {
        BuffFightTypeDictionary[fightType].RemoveIBuff(buffValue);
    }

    /// <summary>
    /// All returns only the global total so it is not added to itself; any other type adds it, so
    /// Tank 4 plus All 2 gives 6.
    /// </summary>
    public float GetBuffValue(FightType fightType)
    {
        if (fightType == FightType.All)
        {
            return BuffFightTypeDictionary[fightType].GetBuffValue();
        }
        else
        {
            return BuffFightTypeDictionary[fightType].GetBuffValue()+ BuffFightTypeDictionary[FightType.All].GetBuffValue();
        }
    }

    /// <summary>
    /// StarCount is 1-based and not clamped here; the HeroBasicData overload below caps it at 4.
    /// </summary>
    public float GetBuffValue(int StarCount)
    {
        return StarBuffInformations[StarCount - 1].GetBuffValue();
    }

    /// <summary>
    /// Sums buffs for the hero's own fight type, the All entry and its star level, as
    /// BuffInformations.GetBuffValue does.
    /// </summary>
    public float GetBuffValue(HeroBasicData heroBasicData)
    {
        // Star counts of 4 and above all read bucket 4, so a 5-star hero reads index 3; a count
        // below 1 would index below the array.
        if (heroBasicData.PowerStarCount < 4)
        {
            return GetBuffValue(heroBasicData.myFightType) + GetBuffValue(heroBasicData.PowerStarCount);
        }
        else
        {
            return GetBuffValue(heroBasicData.myFightType) + GetBuffValue(4);
        }
    }

    /// <summary>
    /// Uses the same 1-based index as the read, so a value goes to the bucket at StarCount minus
    /// one.
    /// </summary>
    public void AddBuffInformation(int StarCount, float buffValue)
    {
        StarBuffInformations[StarCount - 1].AddIBuff(buffValue);
    }

    public void RemoveBuffInformation(int StarCount, float buffValue)
    {
        StarBuffInformations[StarCount - 1].RemoveIBuff(buffValue);
    }


}
