/// <summary>
/// Two explanation keys, Hello and Gold, numbered 0 and 1.
/// </summary>
public enum ExplainEnum
{
    Hello,
    Gold
}
