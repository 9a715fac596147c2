/*
 * Implements the platform interface with fixed channel values and in-memory user fields. Init
 * reports success through its callback at once.
 */
using UnityEngine;


using SimpleJSON;

using System.Security.Cryptography.X509Certificates;

using protocol.v2;

using CALVADOR;


public class IAPayment : MonoBehaviour, CALVADOR.IPlatform
{
    private bool _isLogin;
    private string _userName = string.Empty;
    private string _userID = string.Empty;
    private string _nickName = string.Empty;
    private string _token = string.Empty;
    private string _channelID = "Channel";
    public string UserName { get { return _userName; } }
    public string UserID { get { return _userID; } }
    public string NickName { get { return _nickName; } }
    public bool IsLogin { get { return _isLogin; } }
    public string Token
    {
        get
        {
            // Re-reads the saved token only while the cached value is empty, so an empty saved
            // value is read again on every access.
            if (string.IsNullOrEmpty(_token))
            {
                _token = PlayerPrefs.GetString("token");
            }

            return _token;
        }
    }
    public string ChannelID { get { return _channelID; } }
    public int ChannelType { get { return 1; } }
    public string ChannelName { get { return "AppStore"; } }

    public void Init(System.Action<bool> callback)
    {
        // The callback runs synchronously, before Init returns.
        callback(true);
    }

    public void Login(System.Action<bool> callback)
    {
    }

    public void Logout(System.Action<bool> callback)
    {
    }

    public void GameServerValidation()
    {

    }

    public void Exit()
    {
    }

    public void Pay(int _tableID,float amount, string desc, string callbackExt, string callbackUrl)
    {
    }

    public void AfterOrderCreate(string prepayid)
    {
    }

}
