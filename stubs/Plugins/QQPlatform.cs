// Stand-in for the QQ sign-in SDK: signs the player in under a local identity kept in PlayerPrefs.
using System;
using UnityEngine;

public class QQPlatform : CALVADOR.IPlatform
{
    public static QQPlatform defaultPlatform = new QQPlatform();

    private bool _isLogin;
    public string UserName { get { return UserID; } }
    public string UserID
    {
        get
        {
            // Made on the first read and kept from then on.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("QQOpenID")))
            {
                PlayerPrefs.SetString("QQOpenID", Guid.NewGuid().ToString("N"));
            }
            return PlayerPrefs.GetString("QQOpenID");
        }
    }
    public string ChannelID { get { return "QQ"; } }
    public string NickName { get { return string.Empty; } }
    public bool IsLogin { get { return _isLogin; } }
    public string Token { get { return UserID; } }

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
        GameBackend.RequestLogin(UserID, Token, "QQ");
    }

    public void Exit()
    {
    }

    public void Pay(int _tableID, float amount, string desc, string callbackExt, string callbackUrl)
    {
    }
}
