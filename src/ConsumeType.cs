/// <summary>
/// 消费类型
/// </summary>
public enum ConsumeType
{
    /// <summary>
    /// Values are explicit, so reordering members keeps their numbers.
    /// </summary>
    BaoXing = 0,
    GiveGift = 1,
    DownloadMusic = 2,
    ClubAutoBuyDance = 3,
}
