using UnityEngine;
using Sirenix.OdinInspector;


/// <summary>
/// Describes an equipment item as an asset. myItemEnum decides which buff fields apply: a battle
/// buff, an area buff applied through a MultipleBuffData, or a plain integer for items that are
/// only owned. Items sort by price.
/// </summary>
[CreateAssetMenu]
public class ItemData : ScriptableObject, System.IComparable
{
    //장비템의 버프종류를 결정합니다.
    public ItemEnum myItemEnum;

    [HideIf("myItemEnum", ItemEnum.JustHave)]
    //버프할 족성.
    public FightType buffFightType;
    [ShowIf("myItemEnum", ItemEnum.BattleBuff)]
    public StatType buffStatType;

    //장비의 강화될 수치
    [HideIf("myItemEnum", ItemEnum.JustHave)]
    public float buffValue;

    [ShowIf("myItemEnum", ItemEnum.AreaBuff)]
    public MultipleBuffData AreaBuffData;

    [ShowIf("myItemEnum", ItemEnum.JustHave)]
    public int intValue;


    [AssetIcon]
    public Sprite icon;
    public int price;

    public string ItemNameLocaleKey;
    public string ItemExplainLocaleKey;
    [ShowIf("myItemEnum", ItemEnum.BattleBuff)]
    public int TargetStarCount = -1;
    /// <summary>
    /// A TargetStarCount of -1 buffs by fight type. Any other value buffs units of that star count
    /// instead.
    /// </summary>
    public void AddAreaBuffInformation()
    {
        if(TargetStarCount == -1)
        {
            AreaBuffData.myBuffListInformation.AddBuffInformation(buffFightType, buffValue);
        }
        else
        {
            AreaBuffData.myBuffListInformation.AddBuffInformation(TargetStarCount, buffValue);
        }
    }



    /// <summary>
    /// Orders items by ascending price. A null argument sorts before this item.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj == null)
        {
            return 1;
        }

        ItemData other = obj as ItemData;
        if (this.price > other.price)
        {
            return 1;
        }
        else if (this.price < other.price)
        {
            return -1;
        }
        return 0;
    }
}
