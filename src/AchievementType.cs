/// <summary>
/// Stored by integer value. Add new kinds at the end.
/// </summary>
public enum AchievementType {
    /// <summary>
    /// 계속해서 쌓이고, 최대 값이 있고, 보상이 있는 업적
    /// </summary>
    Count,
    /// <summary>
    /// 특정 상황이 발생할때만 쌓이고, 최대 값이 있고, 보상이 있는 업적
    /// </summary>
    Trigger,
    /// <summary>
    /// 계속해서 쌓이는데, 보상과 최대 값은 없고, 팝업이 없는 업적
    /// </summary>
    Special
}
