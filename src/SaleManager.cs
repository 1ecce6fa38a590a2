/// <summary>
/// Holds the sale in play; the Sale component registers itself in Awake.
/// </summary>
public static class SaleManager
{
    public static Sale CurrentSale;
}
