using UnityEngine;

/// <summary>
/// Icon and short label shown for one stat type in the battle field's buff panel.
/// </summary>
[System.Serializable]
public class StatInformation
{
    public Sprite icon;
    public string text;
}
