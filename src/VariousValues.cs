using UnityEngine;
using Sirenix.OdinInspector;


// 강화에서 쓰이는 수치를 편하게 다루기 위한 문서입니다.
[CreateAssetMenu]
public class VariousValues : ScriptableObject
{
    /// <summary>
    /// Separate experience curves, read through the usual GetStat(level).
    /// </summary>
    public UpgradePower NeedExpValue1;
    public UpgradePower NeedExpValue2;
    public UpgradePower NeedExpValue3;
    public UpgradePower NeedExpValue4;
}
