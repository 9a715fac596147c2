/// <summary>
/// 货币类型
/// </summary>
public enum CurrencyType
{
    /// <summary>
    /// None is 0, so an unset CurrencyType field reads as None.
    /// </summary>
    None = 0,
    Coin = 1,
    Gem = 2,
}
