/// <summary>
/// Purchase count categories OnceBuy and InfiBuy, numbered 0 and 1.
/// </summary>
public enum BuyNumberCategory
{
    OnceBuy,
    InfiBuy
}
