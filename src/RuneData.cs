/*
 * Describes a rune as an asset. myRuneTypeEnum decides which of the buff, damage ability, special
 * string, wave or compatibility fields the inspector shows.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu]
public class RuneData : ScriptableObject
{
    [AssetIcon]
    public Sprite icon;
    public bool isCantOverlap;
    public RuneTypeEnum myRuneTypeEnum;
    [ShowIf("myRuneTypeEnum", RuneTypeEnum.Buff)]
    public StatType buffStatType;
    [ShowIf("myRuneTypeEnum", RuneTypeEnum.Buff)]
    public float buffValue;
    [ShowIf("myRuneTypeEnum", RuneTypeEnum.DamageAbility)]
    public SpecialAbitlity myDamageAbility;
    [ShowIf("myRuneTypeEnum", RuneTypeEnum.Special)]
    public string specialString;
    [ShowIf("myRuneTypeEnum", RuneTypeEnum.Wave)]
    public StringAndFloat waveValue;
    [ShowIf("myRuneTypeEnum", RuneTypeEnum.Compatibility)]
    public FightType CompatibilityType;
    [ShowIf("myRuneTypeEnum", RuneTypeEnum.Compatibility)]
    public float CompatibilityValue;
    public string RuneNameKey;
    public string RuneExplainKey;
    public int RunePrice;
    /// <summary>
    /// Defaults to FightType.All.
    /// </summary>
    public FightType CanUseFightType = FightType.All;
}
