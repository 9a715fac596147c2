using System;
using UnityEngine;

/// <summary>
/// 游客登录: the guest is known by a device id kept in PlayerPrefs.
/// </summary>
public class VisitorPlatfrom : CALVADOR.IPlatform
{
    private bool _isLogin;
    private readonly string idKey, channel, ssoType;

    public VisitorPlatfrom() : this("VisitorID", "Visitor", "VISITOR")
    {
    }

    /// <summary>
    /// The platforms that sign in under a local id differ only in its key, their channel and their ssoType.
    /// </summary>
    protected VisitorPlatfrom(string idKey, string channel, string ssoType)
    {
        this.idKey = idKey;
        this.channel = channel;
        this.ssoType = ssoType;
    }

    public string UserName { get { return UserID; } }
    public string UserID
    {
        get
        {
            // Made on the first read and kept from then on.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString(idKey)))
            {
                PlayerPrefs.SetString(idKey, Guid.NewGuid().ToString("N"));
            }
            return PlayerPrefs.GetString(idKey);
        }
    }
    public string ChannelID { get { return channel; } }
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
        GameBackend.RequestLogin(UserID, Token, ssoType);
    }

    public void Exit()
    {
    }

    public void Pay(int _tableID, float amount, string desc, string callbackExt, string callbackUrl)
    {
    }
}
