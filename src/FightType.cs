/*
 * Shared game definitions: the FightType categories with many other small enums, serializable
 * structs that pair an enum or number with an asset, UI element or value, and a few callback
 * delegates. Unity serializes the public fields of the [System.Serializable] structs, so values
 * set in the inspector are lost if a field is renamed or retyped. Enums without explicit values
 * number their members from zero in declaration order, so inserting a member shifts the integers
 * of every member after it wherever those integers are stored.
 */
using System;
using UnityEngine;

/// <summary>
/// 전사,궁수,탱커,전체 종족을 나타내는 enum
/// </summary>
public enum FightType
{
    /// <summary>
    /// 전사
    /// </summary>
    Warrior,
    /// <summary>
    /// 궁수
    /// </summary>
    Ranger,
    /// <summary>
    /// 탱커
    /// </summary>
    Tank,
    /// <summary>
    /// 전체
    /// </summary>
    All
}
/// <summary>
/// A serialized array of these acts as an inspector-edited map from FightType to sprite; nothing
/// here stops duplicate or missing keys.
/// </summary>
[System.Serializable]
public struct FightTypeSpritePair
{
    public FightType fightType;
    public Sprite sprite;
}
[System.Serializable]
public struct FightTypeAndIndex
{
    public FightType fightType;
    public int Index;
}
[System.Serializable]
public struct Float2
{
    public float value1;
    public float value2;
}
/// <summary>
/// A const is copied into each caller when it compiles, so changing this string needs every user
/// rebuilt.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_test = "LEADERBOARD_ID_PLACEHOLDER";
}
public enum GoodsBoxExpalinMethod
{
    CountByIcon,
    CountByString,    
    ExpalinFixedText
}
public enum GoodsEnum
{
    Gold,
    Dia,
    BattlePet,
    Hero,
    Exp,
    HeroRandomBox,
    RuneRandomBox,
    BurningTime,
    Potion
}
/// <summary>
/// Same lookup pattern as FightTypeSpritePair but keyed by GoodsEnum; duplicate goodsEnum entries
/// are not prevented.
/// </summary>
[System.Serializable]
public struct GoodsEnumGoodsBoxImageDataPair
{
    public GoodsEnum goodsEnum;
    public GoodsBoxImageData goodsBoxImageData;
}
[System.Serializable]
public struct GoodsEnumShopItemAnimPair
{
    public GoodsEnum goodsEnum;
    public ShopItemAnim shopItemAnim;
}

public enum HeroBattleState
{
    Idle,
    Walking,
    Attacking,
    CC,
    Deading,
    Attaching
}
public enum HeroRoomState
{
    Waiting,
    Healing,
    Training,
    Mining,
    Flying,
    InDictionary
}
public enum ItemCategory
{
    Hero,
    Dia,
    Gold
}
public enum ItemEnum
{
    BattleBuff,//전투 씬에서 버프 힘
    AreaBuff,//지역에서의 버프 힘
    JustHave,//보유만하면 얻는 힘
    SkillBuff//스킬 생성에 추가 힘 부여
}
[System.Serializable]
public struct Lennon
{
    public int percent;
    public GoodsBuyBtn goodsBuyBtn;
}
[System.Serializable]
public struct LevelColorInformation
{
    public int targetLevel;
    public Color colorValue;
}
public delegate void MopubCallback();
public delegate void MopubResultCallback(bool _result);
public delegate void MopubVideoCallback(bool state);
[System.Serializable]
public struct TextAndImage
{
    public UnityEngine.UI.Image myImage;
    public UnityEngine.UI.Text myText;
}
[System.Serializable]
public struct NamePriceLevelText
{
    public UnityEngine.UI.Text NameText;
    public UnityEngine.UI.Text LevelText;
    public UnityEngine.UI.Text PriceText;
}
/// <summary>
/// Cash is 0 and Dia is 1; the trailing comma adds no member.
/// </summary>
public enum PriceEnum
{
    Cash,
    Dia,
}
public enum RewardType
{
    Gold,
    Diamond
}

public enum RoomState {
    BaseRoom,
    BattleRoom
}
public enum RuneAreaEnum
{
    Battle,
    Room
}
public enum RuneTypeEnum
{
    Buff,
    DamageAbility,
    Special,
    Compatibility,
    Wave
}
[System.Serializable]
public struct ScrollLoaderObject
{
    public int myIndex;
    public GameObject myObject;
    public RectTransform myTrf;
}
[System.Serializable]
public struct SkillCostAndValue
{
    public int Cost;
    public float Value;
}

public enum SpecialPackageState
{
    lowerHero5,
    higherHero6,
    random
}
[System.Serializable]
public struct StarPercent
{
    public int StartN;
    public float percentage;
    public int StarStartN;
}

public enum StatType {
    HP,
    Atk,
    Def,
    AtkSpeed
}
[System.Serializable]
public struct StatTypeStatInformationPair
{
    public StatType statType;
    public StatInformation statInformation;
}
[System.Serializable]
public struct TrackingInformation
{
    public string id;
    public string price;
    public CashGoodsCategory category;
}
public enum UpgradeObjectType
{
    Fall,
    SizeUp
}
public enum ViewSystem
{
    Normal,
    Percent
}
/// <summary>
/// Saved by integer value. Nothing, a hero's state before its first bubble, comes last so the saved
/// values of the others keep their meaning.
/// </summary>
public enum mineMalpoongState
{
    Bronze,
    Silver,
    Gold,
    Diamond,
    Nothing
}
