// Stand-in for the WeChat sign-in and pay SDK: signs the player in under a local identity kept in PlayerPrefs; pay answers unpaid.
using System;
using UnityEngine;

public class WechatPlatform : CALVADOR.IPlatform
{
    public static WechatPlatform defaultPlatform = new WechatPlatform();

    private bool _isLogin;
    public string UserName { get { return UserID; } }
    public string UserID
    {
        get
        {
            // Made on the first read and kept from then on.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("WechatOpenID")))
            {
                PlayerPrefs.SetString("WechatOpenID", Guid.NewGuid().ToString("N"));
            }
            return PlayerPrefs.GetString("WechatOpenID");
        }
    }
    public string ChannelID { get { return "WeiXin"; } }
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
        GameBackend.RequestLogin(UserID, Token, "WECHAT");
    }

    public void Exit()
    {
    }

    /// <summary>
    /// Answers unpaid: nothing is reported paid.
    /// </summary>
    public void Pay(int _tableID, float amount, string desc, string callbackExt, string callbackUrl)
    {
    }
}
