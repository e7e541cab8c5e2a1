/// <summary>
/// Cash goods categories; TrackingInformation stores one of these per entry.
/// </summary>
public enum CashGoodsCategory
{
    Package,
    Nonconsumable,
    Diamond
}
