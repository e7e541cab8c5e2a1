/*
 * Describes one purchasable good and grants it. DoGet marks the asset as bought, then, by
 * goodsEnum, adds gold or diamonds, gives a pet, a hero or a random hero or rune, turns on room
 * burning, or adds hero exp. Hero grants either register a new hero or, for a duplicate, convert
 * it into star-count exp. The non-serialized fields keep the last result, meaning the index,
 * whether it was a duplicate, and the level and exp percent before and after, for later display.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(menuName = "Goods/GoodsInformation")]
public class GoodsInformation : ScriptableObject
{
    public GoodsEnum goodsEnum;
    public int value; //if goods bomb time, it's relative!
    public int value2; //other information (like Hp or Boss// Bomb time)


    [ShowIf("goodsEnum", GoodsEnum.HeroRandomBox)]
    public FightType fightType=FightType.All;

    //quest update value
    //구매에따른 상황변화 값 저장
    [System.NonSerialized] public int lastIndex;
    [System.NonSerialized] public bool isOverlap;
    [System.NonSerialized] public int beforeLevel; // if overlaped it will be update for level datas
    [System.NonSerialized] public int afterLevel;
    [System.NonSerialized] public float beforePercentage;
    [System.NonSerialized] public float afterPercentage;

    /// <summary>
    /// The bought flag is set before the switch, so it is stored even for a goodsEnum with no case.
    /// </summary>
    public void DoGet()
    {
        SetIsBuy(true);
        switch (goodsEnum)
        {
            case GoodsEnum.Gold:
                Singleton<DataManager>.GetInstance.Money.PlusValue(value);
                break;
            case GoodsEnum.Dia:
                Singleton<DataManager>.GetInstance.Diamond.PlusValue(value);
                break;
            case GoodsEnum.BattlePet:
                Singleton<DataDictionary>.GetInstance.GetPet(value);
                break;
            case GoodsEnum.Hero:
                GetHero(value);
                break;
            case GoodsEnum.HeroRandomBox:
                GetHero(-1);
                break;
            case GoodsEnum.RuneRandomBox:
                // Random.Range with ints excludes the upper bound, so index 0 is never drawn: a
                // length of 5 gives 1 to 4.
                GetRune(Random.Range(1, Singleton<DataDictionary>.GetInstance.RuneDataDictionary.Length));
                break;
            case GoodsEnum.Potion:
                // For Potion, value2 selects the area and value is passed to RoomBurningOn.
                AreaManager.GetInstance.myAreas[value2].RoomBurningOn(value); break;
            case GoodsEnum.BurningTime:
                Singleton<GlobalUIManager>.GetInstance.boss.RoomBurningOn(value); break;
            case GoodsEnum.Exp:
                // For Exp, value is the hero slot index and value2 the exp amount.
                AddExp(value, value2);
                break;
        }
    }

    public void GetHero(int uniqueNumber)
    {
        // -1 asks for a random hero drawn from the capsule panel.
        if (uniqueNumber == -1)
        {
            if (fightType == FightType.All)
            {
                uniqueNumber = Singleton<GlobalUIManager>.GetInstance.capsulePanel.GetDiaHeroNumber();
            }
            else
            {
                // Draws repeat until the drawn hero's fight type matches, so the loop relies on
                // GetDiaHeroNumber eventually returning a hero of that type.
                while (true)
                {
                    uniqueNumber = Singleton<GlobalUIManager>.GetInstance.capsulePanel.GetDiaHeroNumber();
                    if (Singleton<DataDictionary>.GetInstance.HeroDataDictionary[uniqueNumber].myFightType == fightType)
                        break;
                }
                
            }
            
        }
        lastIndex = uniqueNumber;
        // A true result is treated as a duplicate, which is turned into exp for the owned copy
        // instead of a new-hero icon.
        isOverlap=Singleton<DataManager>.GetInstance.AddHero(uniqueNumber);
        if (isOverlap)
        {
            int slotIndex=0;
            // This assumes a match exists. If none is found, slotIndex equals Count and the
            // index below throws.
            for (; slotIndex < Singleton<DataManager>.GetInstance.myHaveHeroes.Count; slotIndex++)
            {
                if (Singleton<DataManager>.GetInstance.myHaveHeroes[slotIndex].myUniqueHeroNumber == uniqueNumber)
                    break;
            }
            // The exp given depends on the owned hero's PowerStarCount.
            float plusExpForOverlap = Singleton<DataDictionary>.GetInstance.GetStarCountOverlapExp(Singleton<DataManager>.GetInstance.myHaveHeroes[slotIndex].GetMyBasicData().PowerStarCount);
            AddExp(slotIndex, plusExpForOverlap);
        }
        else
        {
            Singleton<GlobalUIManager>.GetInstance.NewIconOn();
        }
        Singleton<DataManager>.GetInstance.LoadDicitionaryPanel(); //refresh
    }
    /// <summary>
    /// Takes a slot index, not a hero number, and records level and exp percent on both sides of
    /// AddExpPoint so the change can be shown afterwards.
    /// </summary>
    public void AddExp(int slotNumber, float ExpValue)
    {
        isOverlap = true;
        lastIndex = Singleton<DataManager>.GetInstance.myHaveHeroes[slotNumber].myUniqueHeroNumber;
        beforePercentage = Singleton<DataManager>.GetInstance.myHaveHeroes[slotNumber].GetExpPercent();
        beforeLevel = Singleton<DataManager>.GetInstance.myHaveHeroes[slotNumber].Level;
        Singleton<DataManager>.GetInstance.myHaveHeroes[slotNumber].AddExpPoint(ExpValue);
        afterPercentage = Singleton<DataManager>.GetInstance.myHaveHeroes[slotNumber].GetExpPercent();
        afterLevel = Singleton<DataManager>.GetInstance.myHaveHeroes[slotNumber].Level;
    }
    public void GetRune(int index)
    {
        lastIndex = index;
        Singleton<DataManager>.GetInstance.AddRune(index);
        Singleton<DataManager>.GetInstance.myRuneSlotsPanel.RenewalSlots();
    }

    /// <summary>
    /// The key is the asset name plus "IsBuy", so renaming the asset loses its stored flag.
    /// </summary>
    public bool GetIsBuy() { return ObscuredPrefs.GetBool(name + "IsBuy"); }
    public void SetIsBuy(bool v) { ObscuredPrefs.SetBool(name + "IsBuy", v); }
}
