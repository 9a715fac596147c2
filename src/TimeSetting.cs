/// <summary>
/// 时长常量设定
/// </summary>
public static class TimeSetting
{
    /// <summary>
    /// These are consts, so their values are compiled directly into every piece of code that reads
    /// them.
    /// </summary>
    public const float NvWuMessageBoxShowTime = 3;
    public const float ConfirmJobUIShowTime = 3;
    public const float MessageShowTime = 3;
    public const float PollResultShowTime = 5;
    public const float DeathInformationShowTime = 3;
}
