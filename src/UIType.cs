/// <summary>
/// The values are implicit: NORMAl is 0 and the default, TOP is 1.
/// </summary>
public enum UIType
{
    NORMAl,
    TOP
}
