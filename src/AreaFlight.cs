/*
 * A flight room whose capacity and bonuses come from upgrade stats 0 to 3, and which sums power
 * and counts living and downed heroes among the ones it holds.
 */
using UnityEngine;

public class AreaFlight : Area
{
    public MultipleBuffData OilDisCountBuffData;

    public override void LoadCapacity()
    {
        // Capacity is stat 0 truncated to an int, for example 3.7 gives 3 slots.
        SlotLimitLenght = GetCapacityValue();
    }

    public int GetCapacityValue(int heroLevel = 1)
    {
        return (int)myUpgradeData.GetStat(0);
    }

    public float GetPreAttackDamage(int heroLevel = 1)
    {
        return myUpgradeData.GetStat(1);
    }

    public float GetTaxDiscount(int heroLevel = 1)
    {
        return myUpgradeData.GetStat(2);
    }

    public float GetOilCostDiscount(int heroLevel = 1)
    {
        return myUpgradeData.GetStat(3);
    }

    /// <summary>
    /// Sums the hero data's total stat times the hero's level for each held hero. For example, 100
    /// × 2 plus 50 × 3 gives 350.
    /// </summary>
    public float GetTotalPower()
    {
        float TotalPower = 0;
        for (int i = 0; i < HaveHeroes.Count; i++)
        {
            TotalPower += Singleton<DataDictionary>.GetInstance.HeroDataDictionary[Singleton<DataManager>.GetInstance.myHaveHeroes[HaveHeroes[i]].myUniqueHeroNumber].GetTotalStat() * Singleton<DataManager>.GetInstance.myHaveHeroes[HaveHeroes[i]].Level;
        }
        return TotalPower;
    }

    /// <summary>
    /// Counts held heroes whose isDead flag is false.
    /// </summary>
    public int CanFightHeroCount()
    {
        int canFightCount = 0;

        for (int i = 0; i < HaveHeroes.Count; i++)
        {
            if (Singleton<DataManager>.GetInstance.myHaveHeroes[HaveHeroes[i]].isDead == false)
            {
                canFightCount++;
            }
        }
        return canFightCount;
    }

    /// <summary>
    /// True when at least two held heroes have nowHP at exactly 0. With zero or one hero, the check
    /// is skipped and the result is false.
    /// </summary>
    public bool CheckTwoHeroDie()
    {
        int Count;
        int deadCount = 0;
        Count = HaveHeroes.Count;
        if (HaveHeroes.Count > 1)
        {
            for (int i = 0; i < Count; i++)
            {
                if (Singleton<DataManager>.GetInstance.myHaveHeroes[HaveHeroes[i]].nowHP == 0)
                {
                    deadCount++;
                }
            }
        }
        if (deadCount > 1)
        {
            return true;
        }
        return false;
    }
}
