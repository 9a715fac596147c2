/// <summary>
/// Lists share platforms; Wechat, value 0, is the only member.
/// </summary>
public enum SharePlatformType
{
    Wechat = 0,
    
}
