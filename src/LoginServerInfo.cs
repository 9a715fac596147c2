/// <summary>
/// The login server GameConfig names. A negative Status means it is not open yet.
/// </summary>
public class LoginServerInfo
{
    public string Id;
    public string IP;
    public int Port;
    public int Status;
}
