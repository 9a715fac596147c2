/// <summary>
/// 道具配置 (one row of ConfigManager.PropConfig). CdTime and expireTime are minutes; expireTime 0 never expires.
/// </summary>
public class Prop_data
{
    public int id;
    public int indexNo;
    public string type;
    public string name;
    public string iconName;
    public string introduce;
    public string descript;
    public int price;
    public long CdTime;
    public int showItem;
    public int bagUse;
    public long expireTime;
}
