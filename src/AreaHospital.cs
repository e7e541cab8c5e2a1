/*
 * Reads the hospital's upgrade stats, mixes in per-hero buffs, and finds a hero who still needs
 * healing. Capacity comes from stat 0. Resilience scales stat 1 by one plus a buff, while fever
 * adds a buff to stat 2; both buffs are looked up from the hero's basic data. The remaining
 * getters return stats 3 to 5 unchanged.
 */
using UnityEngine;
using System;
public class AreaHospital : Area
{
    public MultipleBuffData ResilienceBuffData;

    public MultipleBuffData FeverBuffData;

    public override void LoadCapacity()
    {
        SlotLimitLenght = GetCapacityValue(1);
    }

    public int GetCapacityValue(int heroLevel = 1)
    {
        return (int)myUpgradeData.GetStat(0);
    }

    public float GetResilience(HeroData heroData)
    {
        // The buff is a fraction: a stat of 10 with a buff of 0.2 gives 12.
        return myUpgradeData.GetStat(1) * (1 + ResilienceBuffData.myBuffListInformation.GetBuffValue(heroData.GetMyBasicData()));
    }

    public float GetFeverPecentage(HeroData heroData)
    {
        return myUpgradeData.GetStat(2) + FeverBuffData.myBuffListInformation.GetBuffValue(heroData.GetMyBasicData());
    }

    public float GetFullHPPecentage(int heroLevel = 1)
    {
        return myUpgradeData.GetStat(3);
    }

    public override float GetMoveSpeed(int heroLevel = 1)
    {
        return myUpgradeData.GetStat(4);
    }
    public float GetHPBonusByPet(int heroLevel = 1)
    {
        return myUpgradeData.GetStat(5);
    }

    public RoomHeroes GetNotHpFullHero()
    {
        RoomHeroes targetHero = null;

        // Each match overwrites the last, so this returns the last hero in HaveHeroes order whose
        // nowHP is below full HP. It returns null if there is no such hero or the list is empty.
        for (int count = HaveHeroes.Count, i = 0; i < count; i++)
        {
            HeroData heroData = Singleton<DataManager>.GetInstance.myHaveHeroes[HaveHeroes[i]];
            if (heroData.nowHP < heroData.GetFullHp())
            {
                targetHero = heroData.myRoomHero;
            }
        }

        return targetHero;
    }

}
