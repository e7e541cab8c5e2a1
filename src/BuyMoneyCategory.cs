/// <summary>
/// Money categories a purchase can use: Cash, Diamond or Gold.
/// </summary>
public enum BuyMoneyCategory
{
    Cash,
    Diamond,
    Gold
}
