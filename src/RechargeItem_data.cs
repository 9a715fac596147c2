/// <summary>
/// 充值档位 (one row of ConfigManager.RechargeConfig): jewelNum diamonds for rmb yuan, plus firstExcharge on the first buy.
/// </summary>
public class RechargeItem_data
{
    public int id;
    public string iconName;
    public int jewelNum;
    public int firstExcharge;
    public int rmb;
}
