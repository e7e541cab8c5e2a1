/// <summary>
/// Tags a buy item's image category as Anim or Fix.
/// </summary>
public enum BuyImageCategory
{
    Anim,
    Fix
}
