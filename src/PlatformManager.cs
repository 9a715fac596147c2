/*
 * Holds the active platform account implementation in a static field. The field is set directly by
 * SetPlatform or chosen from type by SetPlatformByName.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 平台账号管理
/// </summary>
public class PlatformManager
{
    /// <summary>
    /// 当前平台
    /// </summary>
    private static CALVADOR.IPlatform _current;

    /// <summary>
    /// 当前平台
    /// </summary>
    public static CALVADOR.IPlatform Current { get { return _current; } }

    /// <summary>
    /// Drives PlatformName, and through it SetPlatformByName. It stays None until something assigns
    /// it.
    /// </summary>
    public static MultiPlatformType type = MultiPlatformType.None;

    public static Dictionary<string, bool> platformInits = new Dictionary<string, bool>();

    public static void SetPlatform(CALVADOR.IPlatform platform)
    {
        _current = platform;

    }

    public static bool IsPlatformInit(string platformName)
    {
        // An unknown name is registered as false, so querying a name adds it to the table.
        if (!platformInits.ContainsKey(platformName))
        {
            platformInits[platformName] = false;
        }

        return platformInits[platformName];
    }

    /// <summary>
    /// 设置当前的外部平台
    /// </summary>
    public static void SetPlatformByName()
    {
         // WeiXin and QQ reuse each platform's shared defaultPlatform object. Visitor and Player
         // get a new instance on every call, and unmatched names fall back to a new TestPlatform.
         switch (PlatformName)
         {
             case "RENTEDORPlatform":
                 _current = WechatPlatform.defaultPlatform;
                 break;
             case "WeiXin":
                 _current = WechatPlatform.defaultPlatform;
                 break;
             case "QQ":

                  _current = QQPlatform.defaultPlatform;

                  break;
              case "Visitor":
                 _current = new VisitorPlatfrom();
                 break;
             case "Player":
                 _current = new SolbeTixPlatfrom();
                 break;
             case "TestPlatform":

                _current = new TestPlatform();

                 break;

             default:
                 _current = new TestPlatform();

                 break;
         }
       


    }

    public static string PlatformName
    {
        get
        {
            // None, which is the default, and any other unlisted value map to WeiXin.
            switch (type)
            {
                case MultiPlatformType.QQ:
                    return "QQ";
                case MultiPlatformType.WeiXin:
                    return "WeiXin";
                case MultiPlatformType.Visitor:
                    return "Visitor";
                case MultiPlatformType.Player:
                    return "Player";
                default:
                    return "WeiXin";
            }
        }
    }

    public static string PlatformName2
    {
        get
        {
            return "Qihoo360";
        }
    }
    
}
