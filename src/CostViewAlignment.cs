/// <summary>
/// Two horizontal alignment values: Left is 0, Center is 1.
/// </summary>
public enum CostViewAlignment
{
    Left = 0,
    Center = 1,
}
