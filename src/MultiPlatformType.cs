/// <summary>
/// Platform identifiers numbered 0 to 5, with None as 0.
/// </summary>
public enum MultiPlatformType
{
    None = 0,
    WeiXin = 1,
    QQ = 2,
    Visitor = 3,
    Player = 4,
    QuickSDK = 5,
}
