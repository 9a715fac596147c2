using System;

/// <summary>
/// 账号登录 ("Player"): the account and password are asked for by PlayerLoginUI once the login
/// server has welcomed the client; that form sends the login itself.
/// </summary>
public class SolbeTixPlatfrom : CALVADOR.IPlatform
{
    private bool _isLogin;
    public string UserName { get { return GameBackend.gameUser; } }
    public string UserID { get { return GameBackend.gameUser; } }
    public string ChannelID { get { return "Player"; } }
    public string NickName { get { return string.Empty; } }
    public bool IsLogin { get { return _isLogin; } }
    public string Token { get { return string.Empty; } }

    public void Init(Action<bool> callback)
    {
        callback(true);
    }

    public void Login(Action<bool> callback)
    {
        _isLogin = true;
        callback(true);
    }

    public void Logout(Action<bool> callback)
    {
        _isLogin = false;
        if (callback != null)
        {
            callback(true);
        }
    }

    public void GameServerValidation()
    {
        PlayerLoginUI.ShowUI();
    }

    public void Exit()
    {
    }

    public void Pay(int _tableID, float amount, string desc, string callbackExt, string callbackUrl)
    {
    }
}
