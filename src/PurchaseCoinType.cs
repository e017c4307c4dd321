/// <summary>
/// Three purchase currencies: gold coins, diamonds, or real money.
/// </summary>
public enum PurchaseCoinType
{
    GoldCoin, Diamond, RealMoney
}
