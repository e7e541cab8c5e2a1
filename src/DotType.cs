/// <summary>
/// Dot categories Heal, Exp and Gold, numbered from zero.
/// </summary>
public enum DotType
{
    Heal,
    Exp,
    Gold
}
