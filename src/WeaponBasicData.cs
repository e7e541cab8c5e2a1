using UnityEngine;

/// <summary>
/// Player weapon definition: display name and flat damage.
/// </summary>
[CreateAssetMenu]
public class WeaponBasicData : ScriptableObject
{

    // The name of the weapon
    public string WeaponName = string.Empty;
    public float Damage = 0;
}
