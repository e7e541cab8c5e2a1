/*
 * Gives the mine's upgrade stats, combined with per-hero buffs looked up from the hero's basic
 * data. Capacity is stat 0. Mineral value scales stat 1 by one plus a buff and truncates to an
 * int. Fever and silver and gold luck add buffs to stats 2 to 4. Move speed and the pet bonuses
 * read stats 6 to 8. The silver and gold value multipliers are one plus a buff alone.
 */
using UnityEngine;
public class AreaMine : Area
{
    public MultipleBuffData MineralValueData;

    public MultipleBuffData MineFerverData;
    public MultipleBuffData SilverLuckBuffData;
    public MultipleBuffData GoldLuckBuffData;

    public MultipleBuffData DiaLuckBuffData;

    public MultipleBuffData SilverValueBuffData;
    public MultipleBuffData GoldValueBuffData;

    public override void LoadCapacity()
    {
        SlotLimitLenght = GetCapacityValue(1);
    }

    public int GetCapacityValue(int heroLevel = 1)
    {
        return (int)myUpgradeData.GetStat(0);
    }



    public int GetMineralValue(HeroData heroData)
    {
        // A stat of 100 with a buff of 0.25 gives 125; the int cast drops any fraction.
        return (int)(myUpgradeData.GetStat(1) * (1 + MineralValueData.myBuffListInformation.GetBuffValue(heroData.GetMyBasicData())));
    }

    public float GetMineFerverPercentage(HeroData heroData)
    {
        return myUpgradeData.GetStat(2) + MineFerverData.myBuffListInformation.GetBuffValue(heroData.GetMyBasicData());
    }

    public float GetSilverLuckValue(HeroData heroData)
    {
        return myUpgradeData.GetStat(3) + SilverLuckBuffData.myBuffListInformation.GetBuffValue(heroData.GetMyBasicData());
    }
    public float GetGoldLuckValue(HeroData heroData)
    {
        return myUpgradeData.GetStat(4) + GoldLuckBuffData.myBuffListInformation.GetBuffValue(heroData.GetMyBasicData());
    }
    public float GetDiaLuckValue(HeroData heroData)
    {
        // Depends only on the number of heroes here, not on heroData or upgrade data: 1 hero gives
        // 0.12 and 5 heroes give 0.10.
        return 0.12f - (HaveHeroes.Count - 1) * 0.005f;
    }
    public override float GetMoveSpeed(int heroLevel = 1)
    {
        return myUpgradeData.GetStat(6);
    }
    public float GetGoldBonusByPet(int heroLevel = 1)
    {
        return myUpgradeData.GetStat(7);
    }
    public float GetHealValueByPet(int heroLevel = 1)
    {
        return myUpgradeData.GetStat(8);
    }


    public float GetSilverValueValue(HeroData heroData)
    {
        // Returns a multiplier that is exactly 1 when the hero has no buff.
        return 1 + SilverValueBuffData.myBuffListInformation.GetBuffValue(heroData.GetMyBasicData());
    }
    public float GetGoldValueValue(HeroData heroData)
    {
        return 1 + GoldValueBuffData.myBuffListInformation.GetBuffValue(heroData.GetMyBasicData());
    }
}
