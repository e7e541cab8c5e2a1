/// <summary>
/// Serialized as integers, so keep the existing order.
/// </summary>
public enum BalanceCalculateType
{
    /// <summary>
    /// 등비수열
    /// </summary>
    GeometricSequence,
    /// <summary>
    /// 등차수열
    /// </summary>
    ArithmeticSequence,
    /// <summary>
    /// 수동 최적화
    /// </summary>
    Manual
}
