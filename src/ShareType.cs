/// <summary>
/// Text is 0, the default for an unset share type.
/// </summary>
public enum ShareType
{
    /// <summary>
    /// 文本分享
    /// </summary>
    Text = 0,   
    /// <summary>
    /// 图片分享
    /// </summary>
    Image = 1,
    /// <summary>
    /// 链接分享
    /// </summary>
    Webpage = 2
}
