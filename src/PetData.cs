/*
 * Asset with a pet's icon, name and explanation. For battle pets it also holds a buff fight type,
 * stat and value, which the inspector shows only when isBattlePet is set.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu]
public class PetData:ScriptableObject
{
    //Information
    [AssetIcon]
    public Sprite icon;
    public bool isBattlePet;
    [ShowIf("isBattlePet", true)]
    public FightType buffFightType;
    [ShowIf("isBattlePet", true)]
    public StatType buffStatType;
    [ShowIf("isBattlePet", true)]
    public float buffValue;

    public string PetName;
    public string PetExplain;
}
