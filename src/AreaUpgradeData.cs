/*
 * Holds the upgrade balance tables of one area as an asset: a price list and a power list of
 * per-upgrade formulas, looked up by entry name, name suffix or index. SetManualValues has to run
 * before a Manual-type entry is queried, because it fills that entry's value array from a CSV file
 * named after this asset and the entry. Current upgrade levels are kept in ObscuredPrefs under
 * keys built from the asset name and the tag, starting at 1. GetStat(int) and GetAverageLevel read
 * those stored levels back. The name lookups return -1 when no entry matches.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;


[CreateAssetMenu]
public class AreaUpgradeData : ScriptableObject
{
    [LabelText("Price Balance")]
    [TableList]
    public List<UpgradePriceByGS> PriceBalance;

    [LabelText("Power Balance")]
    [TableList]
    public List<UpgradePower> PowerBalance;

    /// <summary>
    /// Cost grows recursively from level 2 (700) and level 3 (1000) by 300 × 1.15^(targetLevel − 3)
    /// per step, so it is meant for targetLevel 2 or above.
    /// </summary>
    public int GetNeedLevelUpGold(int targetLevel)
    {
        if (targetLevel == 2)
        {
            return 700;
        }
        else if (targetLevel == 3)
        {
            return 1000;
        }
        else
        {

            // Example: level 4 gives (int)(1000 + 300 × 1.15) = 1345, and level 5 gives (int)(1345
            // + 300 × 1.3225) = 1741.
            return (int)(GetNeedLevelUpGold(targetLevel - 1) + 300 * Mathf.Pow(1.15f, targetLevel - 3));
        }
    }

    /// <summary>
    /// 강화와 관련된 항목들의 참조를 csv참조값으로 변경해줍니다.
    /// </summary>
    public void SetManualValues()
    {
        // Only Manual entries are loaded. A price entry named "Attack" in an asset named "Forest"
        // reads the CSV at "Forest/Attack".
        int count = PriceBalance.Count;

        for(int i = 0; i < count; i++)
        {
            if (PriceBalance[i].balanceCalculateType == BalanceCalculateType.Manual)
            {
                Debug.Log(name + "/" + PriceBalance[i].Name);
                List<Dictionary<string, object>> rows = CSVReader.Read(name + "/" + PriceBalance[i].Name);
                PriceBalance[i].GetManualValues(rows);
            }
        }

        count = PowerBalance.Count;

        for(int i = 0; i < count; i++)
        {
            if (PowerBalance[i].balanceCalculateType == BalanceCalculateType.Manual)
            {
                Debug.Log(name + "/" + PowerBalance[i].Name);
                List<Dictionary<string, object>> rows = CSVReader.Read(name + "/" + PowerBalance[i].Name);
                PowerBalance[i].GetManualValues(rows);
            }
        }
    }

    public int GetMaxLevel(string upgradeTag)
    {
        // First match wins. Entries that are not Manual keep MaxLevel at its default of -1,
        // because only GetManualValues sets it.
        for (int i = 0, loop = PriceBalance.Count; i < loop; i++)
        {
            if (PriceBalance[i].Name == upgradeTag)
            {
                return PriceBalance[i].MaxLevel;
            }
        }
        return -1;
    }

    /// <summary>
    /// 강화의 id값 (string)을 레벨에 부합하는 비용을 결정해줍니다.
    /// </summary>
    /// <param name="upgradeTag">강화의 id값</param>
    /// <param name="Level">강화 레벨</param>
    /// <returns>결정된 강화 비용</returns>
    public int GetUpgrdadePrice(string upgradeTag, int Level)
    {
        for (int i = 0, loop = PriceBalance.Count; i < loop; i++)
        {
            if (PriceBalance[i].Name == upgradeTag)
            {
                return (int)PriceBalance[i].GetStat(Level);
            }
        }
        return -1;
    }

    /// <summary>
    /// 강화의 id값 (string)과 강화 레벨을 입력하시면 강화수치값을 리턴해줍니다.
    /// </summary>
    /// <param name="upgradeTag">강화의 id값 (string)</param>
    /// <param name="Level">강화레벨</param>
    /// <returns>강화수치 (float형)</returns>
    public float GetStat(string upgradeTag, int Level)
    {
        for (int i = 0, loop = PowerBalance.Count; i < loop; i++)
        {
            if (PowerBalance[i].Name == upgradeTag)
            {
                return PowerBalance[i].GetStat(Level);
            }
        }
        return -1;
    }
    /// <summary>
    /// Power of the first entry whose name ends in "_Gold" or "_Diamond", the stats a Gold-type
    /// upgrade raises along with its own; -1 when the asset has no such entry.
    /// </summary>
    public float GetStat(UpgradeTypeEnum upgradeType, int Level)
    {
        // The enum value's name forms the suffix, so Gold matches any power entry ending in
        // "_Gold".
        string suffix = "_" + upgradeType;
        for (int i = 0, loop = PowerBalance.Count; i < loop; i++)
        {
            if (PowerBalance[i].Name.EndsWith(suffix))
            {
                return PowerBalance[i].GetStat(Level);
            }
        }
        return -1;
    }
    /// <summary>
    /// The index is used straight into PowerBalance, with no name lookup.
    /// </summary>
    public float GetStat(int upgradeIndex, int Level)
    {
        return PowerBalance[upgradeIndex].GetStat(Level);
    }

    public float GetStat(int tagIndex)
    {
        // Evaluates the entry at the level currently saved for its name.
        return PowerBalance[tagIndex].GetStat(GetUpgradeLevel(PowerBalance[tagIndex].Name));
    }

    public int GetUpgradeLevel(string tagName)
    {
        // For an asset "Forest" and tag "Attack" the key is "Forest.AttackUpgradeLevel". It reads
        // 1 when nothing has been saved yet.
        return ObscuredPrefs.GetInt(name + dot + tagName + upgradeLevelString, 1);
    }

    public void AddUpgradeLevel(string tagName)
    {
        // Reads the stored level and writes it back plus one, so each call raises the level by
        // exactly one.
        ObscuredPrefs.SetInt(name + dot + tagName + upgradeLevelString, GetUpgradeLevel(tagName) + 1);
    }



    public int PetBuyDiaCost = 50;

    string dot = ".";
    string upgradeLevelString = "UpgradeLevel";
    /// <summary>
    /// Averages the saved levels of every price entry. With entries at levels 1, 2 and 3 it returns
    /// 2. An empty list gives 0/0, which is NaN in float.
    /// </summary>
    public float GetAverageLevel()
    {
        float levelSum = 0;
        float allCount = PriceBalance.Count;
        for (int i = 0; i < PriceBalance.Count; i++)
        {
            levelSum += GetUpgradeLevel(PriceBalance[i].Name);
        }
        return levelSum / allCount;
    }
}
