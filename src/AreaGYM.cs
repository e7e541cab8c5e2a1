/*
 * Runs the gym area: it shows sandbags up to the current capacity, lends them to heroes, and reads
 * the gym's upgrade stats. Awake calls Init and then SetSandBags. LoadCapacity caps capacity at 5.
 * On a later reload, if capacity has changed and is 3 or more, it turns on the newest sandbag
 * through AddSandBagDir. A hero claims the first free sandbag through GetUsableSandBagPositionX
 * and frees it through RemoveHeroInArea. The stat getters read upgrade stat indices 0 to 6, and
 * fever also adds a buff chosen by FightType.
 */
using UnityEngine;
using DG.Tweening;

public class AreaGYM : Area
{
    public SandBag[] SandBags;
    /// <summary>
    /// Capacity from the previous LoadCapacity, used to detect a change on the next load.
    /// </summary>
    int lastSlotLimitLenght;
    /// <summary>
    /// Stays false until the first LoadCapacity finishes, so the first load never calls
    /// AddSandBagDir.
    /// </summary>
    bool loadAlready;

    public MultipleBuffData TrainingEfficiencyData;

    public MultipleBuffData FeverPercentageBuffData;

    /// <summary>
    /// Horizontal offset from a sandbag to the spot where its hero stands.
    /// </summary>
    public float PlusX = 1.2f;
    void Awake()
    {
        Init();
        SetSandBags();
    }

    public void AddSandBagDir()
    {
        // SlotLimitLenght - 1 is the last slot index, so a capacity of 4 turns on SandBags[3].
        SandBags[SlotLimitLenght - 1].gameObject.SetActive(true);
        SandBags[SlotLimitLenght - 1].SetSandBagDirFirstOn(SandBags[0].SandBagNumber);
    }

    public void SetSandBags()
    {
        // Turning every sandbag off first hides the ones past a smaller capacity before the first
        // SlotLimitLenght are turned back on.
        for (int i = 0; i < SandBags.Length; i++)
        {
            SandBags[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < SlotLimitLenght; i++)
        {
            SandBags[i].gameObject.SetActive(true);
        }
    }

    public float GetUsableSandBagPositionX(int heroNum)
    {
        // Takes the first sandbag not in use and links both ways: the sandbag records the hero
        // number and the hero's room object records the sandbag. A sandbag at x 3.0 returns 4.2.
        // Returns 0 when every sandbag is taken.
        for (int i = 0; i < SandBags.Length; i++)
        {
            if (!SandBags[i].isUsing)
            {
                SandBags[i].useHeroNumber = heroNum;
                Singleton<DataManager>.GetInstance.myHaveHeroes[heroNum].myRoomHero.mySandBag = SandBags[i];
                SandBags[i].isUsing = true;
                return SandBags[i].transform.position.x + PlusX;
            }
        }
        return 0;
    }
    public override void RemoveHeroInArea(int heroSlotNumber)
    {
        base.RemoveHeroInArea(heroSlotNumber);
        // Frees only the first in-use sandbag held by this hero, then stops.
        for (int i = 0; i < SandBags.Length; i++)
        {
            if (SandBags[i].isUsing)
            {
                if (SandBags[i].useHeroNumber == heroSlotNumber)
                {
                    SandBags[i].isUsing = false;
                    break;
                }
            }
        }
    }
    //자리 갯수 데이터 로드
    public override void LoadCapacity()
    {
        SlotLimitLenght = GetCapacityValue(1);
        if (SlotLimitLenght >= 5)
        {
            SlotLimitLenght = 5;
        }

        // For example, if the previous capacity was 3 and the new one is 4, SandBags[3] is
        // switched on.
        if (loadAlready && lastSlotLimitLenght != SlotLimitLenght && SlotLimitLenght >= 3)
        {
            AddSandBagDir();
        }
        lastSlotLimitLenght = SlotLimitLenght;
        loadAlready = true;
    }

    public int GetCapacityValue(int heroLevel = 1)
    {
        return (int)myUpgradeData.GetStat(0);
    }

    //경험치 수치 데이터 로드
    public int GetTrainingEfficiency(int heroLevel = 1)
    {
        return (int)myUpgradeData.GetStat(1);
    }

    public float GetFeverPercentage(FightType ft, int heroLevel = 1)
    {
        // The FightType buff is added to the base stat, not multiplied.
        return myUpgradeData.GetStat(2) + FeverPercentageBuffData.myBuffListInformation.GetBuffValue(ft);
    }

    //레벨업 만루확률 데이터 로드
    public float GetBonusLevelUpPercentage(int heroLevel = 1)
    {
        return myUpgradeData.GetStat(3);
    }

    //이속 데이터 로드
    public override float GetMoveSpeed(int heroLevel = 1)
    {        
        return myUpgradeData.GetStat(4);
    }

    //패밀리어빌리티 ExpUp 데이터 로드
    public float GetExpBonusByPet(int heroLevel = 1)
    {
        return myUpgradeData.GetStat(5);
    }

    public float GetHealValueByPet(int heroLevel = 1)
    {
        return myUpgradeData.GetStat(6);
    }


}
