/*
 * Describes the monsters of a battlefield as an asset: a list of phases, each with monsters,
 * levels, a reward and world/stage/phase numbers, plus a good and a bad buff. The phase helpers
 * sum monster levels, experience and power from each monster's total stat. They also record
 * whether a phase's reward was already taken. Those flags are keyed separately for infinite and
 * story mode, chosen by BattleManager's isInfiMode at the time of the call. AddBuff and RemoveBuff
 * push and pull the field's two buffs on the hero buff list.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class BattleMonsterInformation : IComparable<BattleMonsterInformation>
{
    public HeroBasicData monsterData;
    public int Level = 1;

    /// <summary>
    /// Sorts monsters by Level in ascending order.
    /// </summary>
    public int CompareTo(BattleMonsterInformation obj)
    {
        if (obj.Level > Level) { return -1; }
        else if (obj.Level < Level) { return  1; }

        return 0;
    }
}

[Serializable]
public class StageMonstersInformation
{
    public List<BattleMonsterInformation> BattleMonsters;
    public int RewardMoney;
    public int WorldNumber;
    public int StageNumber;
    public int PhaseNumber;

    /// <summary>
    /// Returns the first monster flagged as a boss, or null when the phase has none.
    /// </summary>
    public HeroBasicData GetBossMonster()
    {
        int num = BattleMonsters.Count;

        for(int i = 0; i < num; i ++)
        {
            if (BattleMonsters[i].monsterData.isBoss)
            {
                return BattleMonsters[i].monsterData;
            }
        }
        return null;
    }

    /// <summary>
    /// The key is "InfiPhaseReward." or "StoryPhaseReward." followed by "world-stage-phase", for
    /// example "StoryPhaseReward.1-2-3". Because of this, a phase cleared in one mode still reads
    /// as not cleared in the other.
    /// </summary>
    public bool GetIsClearAlready()
    {
        if (BattleManager.GetInstance.isInfiMode)
        {
            return ObscuredPrefs.GetBool("InfiPhaseReward." + WorldNumber + "-" + StageNumber + "-" + PhaseNumber);
        }
        else
        {
            return ObscuredPrefs.GetBool("StoryPhaseReward." + WorldNumber + "-" + StageNumber + "-" + PhaseNumber);
        }
    }

    public void SetIsClearAlready()
    {
        if (BattleManager.GetInstance.isInfiMode)
        {
            ObscuredPrefs.SetBool("InfiPhaseReward." + WorldNumber + "-" + StageNumber + "-" + PhaseNumber, true);
        }
        else
        {
            ObscuredPrefs.SetBool("StoryPhaseReward." + WorldNumber + "-" + StageNumber + "-" + PhaseNumber, true);
        }
    }

    public int GetMonstetTotalLevel()
    {
        int total = 0;
        int num = BattleMonsters.Count;
        for(int i = 0; i < num; i ++)
        {
            total += BattleMonsters[i].Level;
        }
        return total;
    }

    /// <summary>
    /// Each monster adds Level × total stat / 7. A level 2 monster with the default stats (total
    /// 24.5) adds 7.
    /// </summary>
    public float GetTotalExp()
    {
        float total = 0;
        int num = BattleMonsters.Count;
        for(int i = 0; i < num; i += 1)
        {
            total += BattleMonsters[i].Level * (BattleMonsters[i].monsterData.GetTotalStat()/7);
        }
        return total;
    }

    /// <summary>
    /// Uses the same sum as GetTotalExp but without the division by 7, so power is always seven
    /// times the experience.
    /// </summary>
    public float GetTotalPower()
    {
        float total = 0;
        int num = BattleMonsters.Count;
        for (int i = 0; i < num; i += 1)
        {
            total += BattleMonsters[i].Level * (BattleMonsters[i].monsterData.GetTotalStat());
        }
        return total;
    }

    /// <summary>
    /// Replaces the phase's monsters with a single random monster at level 0. Random.Range with
    /// ints excludes its upper bound, and the range starts at 1, so the first entry of
    /// MonsterDataDictionary is never picked.
    /// </summary>
    public void MakeRandom(int PhaseNumber)
    {
        BattleMonsters.Clear();

        BattleMonsterInformation addInformation = new BattleMonsterInformation();
        addInformation.monsterData = DataDictionary.GetInstance.MonsterDataDictionary[UnityEngine.Random.Range(1,DataDictionary.GetInstance.MonsterDataDictionary.Length)];
        addInformation.Level = 0;
        BattleMonsters.Add(addInformation);
    }
}


[Serializable]
public class buffInfo
{
    public float buffValue;
    public FightType fightType;
    public StatType statType;

    /// <summary>
    /// Two buffs count as the same when value and fight type match. statType is not compared.
    /// </summary>
    public bool CompareSame(buffInfo targetInfo)
    {
        if(targetInfo.buffValue == buffValue && targetInfo.fightType == fightType)
        {
            return true;
        }
        return false;
    }
}
[CreateAssetMenu]
public class BattleFieldInformation : ScriptableObject
{
    public List<StageMonstersInformation> StageInformations;
    public buffInfo GoodBuff;
    public buffInfo BadBuff;
    
    /// <summary>
    /// Both buffs are applied as HP buffs whatever their statType field says. RemoveBuff passes the
    /// same arguments so that it undoes exactly what AddBuff added.
    /// </summary>
    public void AddBuff()
    {
        BattleManager.GetInstance.heroBuffInformations.AddBuffInformation(GoodBuff.fightType, StatType.HP, GoodBuff.buffValue);
        BattleManager.GetInstance.heroBuffInformations.AddBuffInformation(BadBuff.fightType, StatType.HP, BadBuff.buffValue);
    }
    public void RemoveBuff()
    {
        BattleManager.GetInstance.heroBuffInformations.RemoveBuffInformation(GoodBuff.fightType, StatType.HP, GoodBuff.buffValue);
        BattleManager.GetInstance.heroBuffInformations.RemoveBuffInformation(BadBuff.fightType, StatType.HP, BadBuff.buffValue);
    }
}
