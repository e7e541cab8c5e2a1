using UnityEngine;

/// <summary>
/// None is 0, the default for unset fields. Reordering changes serialized values.
/// </summary>
public enum AbilityType
{
    None,
    /// <summary>
    /// Heal variable
    /// </summary>
    Heal,
    /// <summary>
    /// self fight count variable
    /// </summary>
    Count,
    /// <summary>
    /// splash fight count variable
    /// </summary>
    Splash,
    Buff
}
