using System;
using UnityEngine;

/// <summary>
/// Developer login without an SDK, under a local id kept in PlayerPrefs.
/// </summary>
public class TestPlatform : CALVADOR.IPlatform
{
    private bool _isLogin;
    public string UserName { get { return UserID; } }
    public string UserID
    {
        get
        {
            // Made on the first read and kept from then on.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("TestPlatformID")))
            {
                PlayerPrefs.SetString("TestPlatformID", Guid.NewGuid().ToString("N"));
            }
            return PlayerPrefs.GetString("TestPlatformID");
        }
    }
    public string ChannelID { get { return "TestPlatform"; } }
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
        GameBackend.RequestLogin(UserID, Token, "TEST");
    }

    public void Exit()
    {
    }

    public void Pay(int _tableID, float amount, string desc, string callbackExt, string callbackUrl)
    {
    }
}
