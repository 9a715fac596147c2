// Stand-in for the QQ sign-in SDK: signs the player in under a local identity kept in PlayerPrefs.
public class QQPlatform : VisitorPlatfrom
{
    public static QQPlatform defaultPlatform = new QQPlatform();

    public QQPlatform() : base("QQOpenID", "QQ", "QQ")
    {
    }
}
