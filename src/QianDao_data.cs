/// <summary>
/// 签到奖励 (one row of ConfigManager.QianDaoConfig): the day id and the count rewarded that day.
/// </summary>
public class QianDao_data
{
    public int id;
    public int ItemCount;
}
