/// <summary>
/// 喇叭类型
/// </summary>
public enum WildcardType
{
    /// <summary>
    /// 全世界喇叭
    /// </summary>
    shijie = 0,
    /// <summary>
    /// 当前喇叭 - 仅当前服务器生效
    /// </summary>
    dangqian = 1,
    /// <summary>
    /// 武团喇叭
    /// </summary>
    wutuan = 2,
    /// <summary>
    /// 系统公告
    /// </summary>
    gonggao = 3
}
