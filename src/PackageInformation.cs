/*
 * Describes a shop package: its goods, tracking info and original price. It also keeps bought,
 * pass and timer-on flags in ObscuredPrefs under keys built from the asset name.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[CreateAssetMenu(menuName = "Goods/PackageInformation")]
public class PackageInformation : ScriptableObject
{
    public string packageNameKey="Shop.Package.";
    public GoodsInformation[] goodsInformations;
    public TrackingInformation myTrackingInfo;
    public float originPrice = 5.99f;
    /// <summary>
    /// The key uses "isBuy", unlike the "IsBuy" used for goods, so a same-named goods asset keeps a
    /// separate flag.
    /// </summary>
    public bool GetBuy() { return ObscuredPrefs.GetBool(name + "isBuy"); }
    public void SetBuy(bool bv) { ObscuredPrefs.SetBool(name+ "isBuy", bv); }
    public void SetPass(bool bv) 
    { ObscuredPrefs.SetBool(name + "isPass", bv); }
    public bool GetPass()
    { return ObscuredPrefs.GetBool(name + "isPass"); }
    public bool GetTimerOn() { return ObscuredPrefs.GetBool(name + "isTimerOn"); }
    public void SetTimerOn(bool bv) { ObscuredPrefs.SetBool(name + "isTimerOn", bv); }
}
