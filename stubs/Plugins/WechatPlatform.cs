// Stand-in for the WeChat sign-in and pay SDK: signs the player in under a local identity kept in PlayerPrefs; pay answers unpaid.
public class WechatPlatform : VisitorPlatfrom
{
    public static WechatPlatform defaultPlatform = new WechatPlatform();

    public WechatPlatform() : base("WechatOpenID", "WeiXin", "WECHAT")
    {
    }
}
