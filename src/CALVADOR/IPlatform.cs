/*
 * Defines what a login and payment platform must provide: read-only account, channel, nickname,
 * login-state and token properties; Init, Login and Logout that report success to a bool callback;
 * and game-server validation, exit and a table-keyed payment call.
 */
using System;

namespace CALVADOR
{
    public interface IPlatform
    {
        /// <summary>
        /// 平台账号名
        /// </summary>
        string UserName { get; }
        /// <summary>
        /// 平台ID
        /// </summary>
        string UserID { get; }
        /// <summary>
        /// 渠道 - 当玩家登陆第三方平台之后，传的渠道号与第三方平台的渠道号相同
        /// </summary>
        string ChannelID { get; }

        /// <summary>
        /// 玩家昵称
        /// </summary>
        string NickName { get; }
        bool IsLogin { get; }
        string Token { get; }

        void Init(Action<bool> callback);
        void Login(Action<bool> callback);
        void Logout(Action<bool> callback);
        void GameServerValidation();
        void Exit();

        void Pay(int _tableID, float amount, string desc, string callbackExt, string callbackUrl);
    }
}
