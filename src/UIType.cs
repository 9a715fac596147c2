/// <summary>
/// The values are implicit: NORMAL is 0 and the default, TOP is 1.
/// </summary>
public enum UIType
{
    NORMAL,
    TOP
}
