/// <summary>
/// 要跳转的排行榜的类型
/// </summary>
public enum RankeType
{
    /// <summary>
    /// 等级排行榜
    /// </summary>
    Level = 1,
}
