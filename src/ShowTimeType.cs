/// <summary>
/// 展示时间类型
/// </summary>
public enum ShowTimeType
{
    /// <summary>
    /// 全部展示，显示为 00时00分00秒
    /// </summary>
    FullHourMinuteSecond = 0,

    /// <summary>
    /// 自动选择，根据时间长短显示
    /// </summary>
    AutoHourMinuteSecond = 1,

    /// <summary>
    /// 自动选择不显示秒钟，根据时间长短显示小时分钟或者分钟秒钟
    /// </summary>
    AutoHourMinute = 2,

    /// <summary>
    /// 展示为多少秒 
    /// </summary>
    Second = 3
}
