/*
 * Connects the network layer to the client's UI and data. RegisterAllMessage keeps the
 * NetworkLayer and maps each answer or notify command id to a typed handler here, and the request
 * methods build protocol messages and send them through that same layer. Handlers mostly update
 * the shared DataPool singleton (servers, session, local player, friends, team, bag), then raise a
 * static event or Action that UI code subscribes to, or open a UI directly. Login runs as a chain:
 * RequestLogin, then OnLoginResponse, RequestLoginWorld, OnWorldLoginResponse, and on to either
 * character creation or RequestEnterWorld and OnEnterWorldResponse, which loads per-player data
 * and switches to WorldMode. Room and team ids carry their server id in their first two digits, so
 * a target on another server makes the client switch GameServerInfo and log out of the world
 * instead of sending the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using protocol.v2;
using SimpleJSON;
using CALVADOR;

/// <summary>
/// 负责与前端交互
/// </summary>

static public class GameBackend
{
    public static Action<LotteryUIAnswer> OnLotteryAnswer;
    /// <summary>
    /// Raised by OnWorldLoginResponse when world login succeeds but the account has no role yet
    /// (roleId zero or below), so the subscriber can open character creation instead of entering
    /// the world.
    /// </summary>
    public static Action CreateNewCharacterEvent;
    /// <summary>
    /// Queue panel created lazily by OnEnterWorldResponse while the server reports a waiting
    /// position, and destroyed once a non-waiting answer arrives.
    /// </summary>
    public static GameObject waitingPanel;
    public delegate void MyAction();
    /// <summary>
    /// Invoked only from ModifyLocalPlayerAttrib after the money attribute changes; the other
    /// attribute updates do not call it.
    /// </summary>
    public static MyAction attribChange;
    /// <summary>
    /// Joins the logged-in user name and the login server id as "{user}*#{id}" and URL-escapes the
    /// result, so the separator characters survive being placed in a URL. It depends on gameUser
    /// having been set by OnLoginResponse.
    /// </summary>
    public static string gameUserWithServerId
    {
        get
        {
            return WWW.EscapeURL(string.Format("{0}*#{1}", gameUser, GameConfig.loginServerInfo.Id));
        }
    }

    /// <summary>
    /// Set only by OnLoginResponse from the server's answer, whatever the login state was, so it
    /// can hold a value from a failed login.
    /// </summary>
    public static string gameUser
    {
        get;
        private set;
    }

    /// <summary>
    /// Assigned once in RegisterAllMessage; every request method sends through it, so calling any
    /// of them before registration dereferences a null layer.
    /// </summary>
    public static NetworkLayer networkLayer
    {
        get;
        private set;
    }

    /// <summary>
    /// Declared as events, these can only be raised from inside this class; the plain Action fields
    /// below can also be assigned or invoked by outside code.
    /// </summary>
    public static event Action<AlertType> alertEvent;

    public static event Action welcomeEvent;

    #region Action Event
    /// <summary>
    /// Raised with the recommended server after OnServerNominateAnswer has stored it as
    /// DataPool.Instance.GameServerInfo.
    /// </summary>
    public static event Action<ServerInfo> recommendServerReceived;
    public static event Action<List<ServerInfo>> serverListEvent;

    public static Action<EnterRoomAnswer> enterRoomAnswerEvent;
    public static Action<EnterRoomNotify> enterRoomNotifyEvent;

    public static Action<CreateRoomAnswer> createRoomAnswerEvent;
    public static Action<ChangeReadyNotify> changeReadyNotifyEvent;
    public static Action<EndGameNotify> endGameNotifyEvent;
    public static Action<ReadyFinishNotify> readyFinishNotifyEvent;
    public static Action<EndReadyFinishNotify> endReadyFinishNotifyEvent;
    public static Action<BeginGameNotify> beginGameNotifyEvent;
    public static Action<ExecGameNotify> execGameNotifyEvent;
    public static Action<PlayerSpeakNotify> playerSpeakNotifyEvent;
    public static Action<PlayerEndSpeakNotify> playerEndSpeakNotifyEvent;
    public static Action<PlayerExecAnswer> playerExecAnswerEvent;
    public static Action<PlayerExecNotify> playerExecNotifyEvent;
    public static Action<VoteNotify> VoteNotifyEvent;
    public static Action<JobDataNotify> JobDataNotifyEvent;
    public static Action<StandNotify> StandNotifyEvent;
    public static Action<ExitRoomAnswer> exitRoomAnswerEvent;
    public static Action<ExitRoomNotify> exitRoomNotifyEvent;
    public static Action<GetRoomInfoAnswer> getRoomInfoAnswerEvent;
    public static Action<ChangeProcessTimeNofify> changeProcessTimeNofifyEvent;
    public static Action GetFriendsAction;
    public static Action<FriendData> FriendAddEvent;
    public static Action UpdateFriendListEvent;
    public static Action<List<FriendData>> findFriendByNameDataAction;
    public static Action<FriendInfoData> GetFriendDataAnswerAction;
    public static Action<FollowFriendAnswer> FollowFriendAnswerAction;
    public static Action<List<FriendData>> GetApplyFriendsAction;
    public static Action<FriendData> PlayerOnlineChangeNotifyAction;
    public static Action<changeHeadUrlAnswer> ChangeHeadAction;
    public static Action<List<PayTimesAnswerItem>> PayTimeAnswer;
    public static Action<CreateTeamAnswer> createTeamAnswerAction;
    public static Action<InviteJoinTeamNotify> InviteJoinTeamNotifyAction;
    public static Action<HandleInviteJoinTeamNotify> HandleInviteJoinTeamNotifyAction;
    public static Action<StartGameCdNotify> ReadyGameCDNotifyEvent;
    public static Action<JoinTeamAnswer> JoinTeamAnswerAction;
    public static Action<SynopsisPlayerInfo> JoinTeamNotifyAction;
    public static Action<SynopsisPlayerInfo> ExitTeamNotifyAction;
    public static Action<ExitTeamAnswer> ExitTeamAnswerAction;
    public static Action EnterAlgorithmNotifyAction;
    public static Action<ExitAlgorithmNotify> ExitAlgorithmNotifyAction;
    public static Action<List<RankItem>> getTopAnswerAction;
    public static Action<ChangeNameAnswer> changeNameAction;
    public static Action<ChangePicturesAnswer> ChangePicturesAnswerAction;
    #endregion

    #region 请求

    /// <summary>
    /// Stores the layer, hooks the loading UI to its waiting callbacks and binds each command id to
    /// its handler. The parameter and networkLayer are the same object, so registrations through
    /// either go to one table. Must run before any request is sent.
    /// </summary>
    public static void RegisterAllMessage(NetworkLayer network)
    {
        networkLayer = network;

        // The layer calls these to show and close the loading overlay around requests, so request
        // methods here never open or close it themselves.
        networkLayer.showWaitingHandle = LoadingUIManager.showLoading;
        networkLayer.successWaitingHandle = LoadingUIManager.closeLoading;

        // Server alerts are handled before any login state exists, so they work during the login
        // screens too.
        networkLayer.AddHandler<AlertNotify>(CommandID.ALERT_NOTIFY, OnServerAlertNotify);

        networkLayer.AddHandler<WelcomeNotify>(CommandID.WELCOME_NOTICE, OnWelcomeNotify);

        networkLayer.AddHandler<LoginAnswer>(CommandID.LOGIN_ANSWER, OnLoginResponse);

        networkLayer.AddHandler<ServerListAnswer>(CommandID.SERVER_LIST_ANSWER, OnServerListResponse);

        networkLayer.AddHandler<WorldLoginAnswer>(CommandID.WORLD_LOGIN_ANSWER, OnWorldLoginResponse);

        networkLayer.AddHandler<CreateRoleAnswer>(CommandID.CREATE_ROLE_ANSWER, OnCreateRoleResponse);

        networkLayer.AddHandler<EnterWorldAnswer>(CommandID.ENTER_WORLD_ANSWER, OnEnterWorldResponse);

        networkLayer.AddHandler<WorldLogoutAnswer>(CommandID.WORLD_LOGOUT_ANSWER, OnWorldLogoutResponse);

        networkLayer.AddHandler<ServerNominateAnswer>(CommandID.SERVERNOMINATE_ANSWER, OnServerNominateAnswer);

        networkLayer.AddHandler<SystemTimeNotify>(CommandID.SYSTEM_TIME_SYNC_NOTIFY, OnSystemTimeSyncNotify);

        networkLayer.AddHandler<ModifyAttribAnswer>(CommandID.MODIFY_ATTRIB_ANSWER, OnModifyAttribAnswer);

        networkLayer.AddHandler<PayNotify>(CommandID.PAY_NOTIFY, OnPayNotify);

        //进入房间
        network.AddHandler<EnterRoomAnswer>(CommandID.ENTER_ROOM_ANSWER, OnEnterRoomAnswer);

        // Room, game, friend, team, bag and lottery handlers follow; each answer type pairs with
        // one command id, and the request side is sent by the matching method below.
        network.AddHandler<EnterRoomNotify>(CommandID.ENTER_ROOM_NOTIFY, OnEnterRoomNotify);

        //创建房间
        network.AddHandler<CreateRoomAnswer>(CommandID.CREATE_ROOM_ANSWER, OnCreateRoomAnswer);

		//更变准备状态
		network.AddHandler<ChangeReadyNotify>(CommandID.CHANGE_READY_NOTIFY, OnChangeReadyNotify);

		//发言状态服务器通知
		network.AddHandler<PlayerSpeakNotify>(CommandID.PLAYER_SPEAK_NOTIFY, OnPlayerSpeakNotify);

        //开始游戏
        network.AddHandler<BeginGameNotify>(CommandID.BEGIN_GAME_NOTIFY, OnBeginGameNotify);

		//所有人准备完成
		network.AddHandler<EndReadyFinishNotify>(CommandID.END_READY_FINISH_NOTIFY, OnEndReadyFinishNotify);

		//单人准备完成
		network.AddHandler<ReadyFinishNotify>(CommandID.READY_FINISH_NOTIFY, OnReadyFinishNotify);

		//进入夜晚操作
		network.AddHandler<ExecGameNotify>(CommandID.EXEC_GAME_NOTIFY, OnExecGameNotify);

        //夜晚操作
        network.AddHandler<PlayerExecAnswer>(CommandID.PLAYER_EXEC_ANSWER, OnPlayerExecAnswer);

        //操作结果
        network.AddHandler<PlayerExecNotify>(CommandID.PLAYER_EXEC_NOTIFY, OnPlayerExecNotify);

		//投票结果
		network.AddHandler<VoteNotify>(CommandID.VOTE_NOTIFY, OnVoteNotify);

		//警长竞选结果
		network.AddHandler<JobDataNotify>(CommandID.JOB_DATA_NOTIFY, OnJobDataNotify);

		//是否竞选警长
		network.AddHandler<StandNotify>(CommandID.STAND_NOTIFY, OnStandNotify);

		//离开房间
		network.AddHandler<ExitRoomAnswer>(CommandID.EXIT_ROOM_ANSWER, OnExitRoomAnswer);

		//其他玩家离开房间
		network.AddHandler<ExitRoomNotify>(CommandID.EXIT_ROOM_NOTIFY, OnExitRoomNotify);

		//游戏结束
		network.AddHandler<EndGameNotify>(CommandID.END_GAME_NOTIFY, OnEndGameNotify);

		//自己或其他玩家发言结束
		network.AddHandler<PlayerEndSpeakNotify>(CommandID.PLAYER_END_SPEAK_NOTIFY, OnPlayerEndSpeakNotify);

        //获取房间信息
        network.AddHandler<GetRoomInfoAnswer>(CommandID.GET_ROOM_INFO_ANSWER, OnGetRoomInfoAnswer);
		//通知阶段剩余时间
		network.AddHandler<ChangeProcessTimeNofify>(CommandID.CHANGE_PROCESS_TIME_NOFIFY, OnChangeProcessTimeNofify);

        // 通知进入队列
		network.AddHandler<EnterAlgorithmNotify>(CommandID.ENTER_ALGORITHM_NOTIFY, OnEnterAlgorithmNotify);

        //通知退出队列
		network.AddHandler<ExitAlgorithmNotify>(CommandID.EXIT_ALGORITHM_NOTIFY, OnExitAlgorithmNotify);

		//好友通讯录
		network.AddHandler<GetFriendsAnswer>(CommandID.GET_FRIENDS_ANSWER, OnGetFriendsAnswer);

		//请求添加好友
		network.AddHandler<AddFriendAnswer>(CommandID.ADD_FRIEND_ANSWER, OnAddFriendAnswer);

		//添加好友通知
		network.AddHandler<AddFriendNotify>(CommandID.ADD_FRIEND_NOTIFY, OnAddFriendNotify);

		//处理好友申请回复
		network.AddHandler<HandleAddFriendAnswer>(CommandID.HANDLE_ADDFRIEND_ANSWER, OnHandleAddFriendAnswer);

		//处理好友添加通知
		network.AddHandler<HandleAddFriendNotify>(CommandID.HANDLE_ADDFRIEND_NOTIFY, OnHandleAddFriendNotify);

		//删除好友
		network.AddHandler<DeleteFriendAnswer>(CommandID.DELETE_FRIEND_ANSWER, OnDeleteFriendAnswer);

		//搜索好友
		network.AddHandler<FindFriendByNameAnswer>(CommandID.FIND_FRIEND_BY_NAME_ANSWER, OnFindFriendByNameAnswer);

		//查询好友信息
		network.AddHandler<GetFriendDataAnswer>(CommandID.GET_FRIEND_DATA_ANSWER, OnGetFriendDataAnswer);

		//跟随好友
		network.AddHandler<FollowFriendAnswer>(CommandID.FOLLOW_FRIEND_ANSWER, OnFollowFriendAnswer);

		//通知好友删除
		network.AddHandler<DeleteFriendNotify>(CommandID.DELETE_FRIEND_NOTIFY, OnDeleteFriendNotify);

		//查询谁申请加我为好友
		network.AddHandler<GetApplyFriendsAnswer>(CommandID.GET_APPLY_FRIENDS_ANSWER, OnGetApplyFriendAnswer);

		//通知好友上线下线
		network.AddHandler<PlayerOnlineChangeNotify>(CommandID.PLAYER_ONLINE_CHANGE_NOTIFY, OnPlayerOnlineChangeNotify);

        //创建队伍
		network.AddHandler<CreateTeamAnswer>(CommandID.CREATE_TEAM_ANSWER, OnCreateTeamAnswer);

        //通知被邀请加入队伍
		network.AddHandler<InviteJoinTeamNotify>(CommandID.INVITE_JOIN_TEAM_NOTIFY, OnInviteJoinTeamNotify);

        //请求对邀请通知的处理结果
		network.AddHandler<HandleInviteJoinTeamNotify>(CommandID.HANDLE_INVITE_JOIN_TEAM_NOTIFY, OnHandleInviteJoinTeamNotify);

        //加入队伍
		network.AddHandler<JoinTeamAnswer>(CommandID.JOIN_TEAM_ANSWER, OnJoinTeamAnswer);

        //通知有玩家加入队伍
		network.AddHandler<JoinTeamNotify>(CommandID.JOIN_TEAM_NOTIFY, OnJoinTeamNotify);

        //通知其他玩家退队
		network.AddHandler<ExitTeamNotify>(CommandID.EXIT_TEAM_NOTIFY, OnExitTeamNotify);

        //退出队伍
		network.AddHandler<ExitTeamAnswer>(CommandID.EXIT_TEAM_ANSWER, OnExitTeamAnswer);
		
        //兑换cdkey	
        network.AddHandler<ExchangeAnswer>(CommandID.EXCHANGE_ANSWER, OnCDKeyAnswer);	

        //签到
		network.AddHandler<CheckInAnswer>(CommandID.CHECK_IN_ANSWER, OnQianDaoAnswer);		

        //签到信息	
        network.AddHandler<CurrCheckInInfoAnswer>(CommandID.CURR_CHECK_IN_INFO_ANSWER, OnQianDaoXinXiAnswer);	

        //通知职业
        network.AddHandler<RobJobNotify>(CommandID.ROB_JOB_NOTIFY, OnRobJobNotify);

        //职业
        network.AddHandler<InitRobJobNotify>(CommandID.INIT_ROB_JOB_NOTIFY, OnInitRobJobNotify);

		//排行榜
		network.AddHandler<GetTopAnswer>(CommandID.GET_TOP_ANSWER, OnGetTopAnswer);

		//注册
		network.AddHandler<RegisterAnswer>(CommandID.REGISTER_ANSWER, OnRegisterAnswer);

		//准备倒计时
        network.AddHandler<StartGameCdNotify>(CommandID.START_GAME_CD_NOTIFY, OnReadyGameCDNotify);

		//踢出玩家
		network.AddHandler<RoomMasterKillPlayerAnswer>(CommandID.ROOM_MASTER_KILL_PLAYER_ANSWER, OnKickPlayerAnswer);

		//修改属性
		network.AddHandler<ModifyAttribAnswer>(CommandID.MODIFY_ATTRIB_ANSWER, OnModifyAttribAnswer);

		//修改昵称
		network.AddHandler<ChangeNameAnswer>(CommandID.CHANGE_NAME_ANSWER, OnChangeNameAnswer);

		//修改头像
		network.AddHandler<ChangePicturesAnswer>(CommandID.CHANGE_PICTURES_ANSWER, OnChangePicturesAnswer);

		//修改头像Url
		network.AddHandler<changeHeadUrlAnswer>(CommandID.CHANGE_HEAD_URL_ANSWER, OnChangeHeadUrlAnswer);

		//查询商店花销次数
		network.AddHandler<PayTimesAnswer>(CommandID.PAY_TIMES_ANSWER, OnShopAnswer);

		//公告（新的游戏公告在游戏界面显示）
		network.AddHandler<AnnouncementAnswer>(CommandID.ANNOUNCEMENT_ANSWER, OnGongGaoAnswer);

		//通知游戏跑马灯
		network.AddHandler<HorseRaceLampNotify>(CommandID.HORSE_RACE_LAMP_NOTIFY,OnPaoMaDeng);

		//请求告发好友
		network.AddHandler<InformFriendAnswer>(CommandID.INFORM_FRIEND_ANSWER, OnInformFriendAnswer);

		//购买道具
		network.AddHandler<BuyItemsAnswer>(CommandID.BUY_ITEMS_ANSWER, OnBuyItemsAnswer);

        //抽奖信息

        network.AddHandler<LotteryUIAnswer>(CommandID.LOTTERY_UI_ANSWER, OnLOTTERY_UI_ANSWER);

        // Draw results and share results both go to Lottery_Logic_Message, the same sink as the
        // lottery UI answer.
        network.AddHandler<LotteryDrawAnswer>(CommandID.LOTTERY_DRAW_ANSWER, OnLottery_draw_answer);

        network.AddHandler<ShareInviteCodeAnswer>(CommandID.LOTTERY_SHARE_ANSWER, OnLottery_share_answer);

        //背包信息
        network.AddHandler<PackageAnswer>(CommandID.PACKAGE_ANSWER, OnPackageAnswer);

		//请求使用道具
		network.AddHandler<UsePackageItemAnswer>(CommandID.USE_PACKAGE_ITEMS_ANSWER, OnUsePackageItemAnswer);

		//背包变化通知
		network.AddHandler<PackageChangeNotify>(CommandID.PACKAGE_CHANGE_NOTIFY, OnPackageChangeNotify);

		//申请领取奖励
		network.AddHandler<ApplyGetItemAnswer>(CommandID.APPLY_GET_ITEM_ANSWER, OnApplyGetItemAnswer);

		//负面道具列表信息
		network.AddHandler<ItemUseInfAnswer>(CommandID.ITEM_USE_INF_ANSWER, OnItemUseInfAnswer);

    }

    #endregion
    /// <summary>
    /// Asks the server for _num lottery draws; the result comes back through OnLottery_draw_answer.
    /// </summary>
    public static void RewardRequest(int _num)
    {
        LotteryDrawRequest _request = new LotteryDrawRequest();
        _request.times = _num;
        networkLayer.Send<LotteryDrawRequest>(CommandID.LOTTERY_DRAW_REQUEST, _request);
    }

    #region 领取奖励UI信息请求
    /// <summary>
    /// Records whether the lottery panel was asked for from the main UI; OnLOTTERY_UI_ANSWER reads
    /// this flag to decide whether to open the panel even when no draws are left.
    /// </summary>
    public static void LotteryUI_Request(bool _isShow)
    {
        // Must be set before sending, because the answer handler reads it when the reply arrives.
        DataPool.Instance.mIsMainRequestLottery = _isShow;
        networkLayer.Send<LotteryUIRequest>(CommandID.LOTTERY_UI_REQUEST, null);
    }


    /// <summary>
    /// Forwards the draw answer unchanged to the lottery logic, which passes it on to the lottery
    /// UI.
    /// </summary>
    public static void OnLottery_draw_answer(LotteryDrawAnswer ans)
    {
        Lottery_Logic_Message.Instance.SendAnswerToLotteryUI(ans);
    }

    /// <summary>
    /// Opens the lottery panel when any draws remain or when the request came from the main UI,
    /// then always forwards the answer. For example, 0 daily, 1 share and 0 invite draws give
    /// drawsLeft 1, so the panel opens even if the flag is false.
    /// </summary>
    static void OnLOTTERY_UI_ANSWER(LotteryUIAnswer _answer)
    {
        // Total draws available now is the sum of the three reward sources.
        int drawsLeft = _answer.dailyFreeTimes + _answer.shareRewardTimes + _answer.inviteRewardTimes;
        if (drawsLeft > 0 || DataPool.Instance.mIsMainRequestLottery)
        {
            CALVADOR.GUIManager.Instance.ShowChildUI<LotteryUI>("LotteryUI");
        }

        // Forwarded even when the panel is not opened, so an already open lottery UI still
        // receives the new counts.
        Lottery_Logic_Message.Instance.SendAnswerToLotteryUI(_answer);

    }



    #endregion

    #region 分享
    /// <summary>
    /// Sends a share request with no body; the answer reaches the lottery UI through
    /// OnLottery_share_answer.
    /// </summary>
    public static void RequestShare()
    {
        networkLayer.Send<ShareInviteCodeRequest>(CommandID.LOTTERY_SHARE_REQUEST, null);
    }

    public static void OnLottery_share_answer(ShareInviteCodeAnswer ans)
    {
        Lottery_Logic_Message.Instance.SendAnswerToLotteryUI(ans);
    }
    #endregion
    #region 服务器提醒
    /// <summary>
    /// Alert id 1000 carries its own text in ext and is shown as is; any other id is localized by
    /// its enum name (or number, if the value is not a named member) and also raised through
    /// alertEvent. Listeners never see id 1000.
    /// </summary>
    private static void OnServerAlertNotify(AlertNotify notify)
    {
        if ((int)notify.alertId == 1000)
        {
            MessageBox.Alert(notify.ext);
        }
        else
        {
            // The enum value's ToString result is the localization key here.
            MessageBox.Alert(L10N.Localize(notify.alertId.ToString()));
            if (alertEvent != null)
            {
                alertEvent(notify.alertId);
            }
        }
    }
    #endregion

    #region Welcom
    /// <summary>
    /// Raised whenever the server's welcome notice arrives; nothing is stored.
    /// </summary>
    private static void OnWelcomeNotify(WelcomeNotify notify)
    {
        if (welcomeEvent != null)
        {
            welcomeEvent();
        }
    }
    #endregion


    #region 角色登陆
    /// <summary>
    /// Asks for a recommended server; OnServerNominateAnswer stores it as the current game server.
    /// </summary>
    public static void RequestRecommendServer()
    {
        networkLayer.Send(CommandID.SERVERNOMINATE_REQUEST);
    }
    #endregion

    #region 系统心跳
    /// <summary>
    /// Periodic time request; the reply arrives as a SystemTimeNotify and resets the heartbeat
    /// counter in OnSystemTimeSyncNotify.
    /// </summary>
    public static void RequestHeartBeat()
    {
        SystemTimeRequest request = new SystemTimeRequest();

        networkLayer.Send<SystemTimeRequest>(CommandID.SYSTEM_TIME_SYNC_REQUEST, request);
    }
    #endregion

    #region 踢人
    /// <summary>
    /// Asks the server to remove _killedID from the room on behalf of room master _masterID; the
    /// server checks ownership, and OnKickPlayerAnswer reports the outcome.
    /// </summary>
    public static void RequestKickPlayer(int _masterID, int _killedID)
    {
        RoomMasterKillPlayerRequest request = new RoomMasterKillPlayerRequest();
        request.masterPid = _masterID;
        request.killedPid = _killedID;
        networkLayer.Send<RoomMasterKillPlayerRequest>(CommandID.ROOM_MASTER_KILL_PLAYER_REQUEST, request);
    }
    #endregion

    #region 注册账号
    /// <summary>
    /// Registers an account with the "OFFICE" SSO type. OnRegisterAnswer logs in on success using
    /// DataPool.Instance.RegisterName and RegisterPW, which this method does not set, so the caller
    /// must store the same credentials there first.
    /// </summary>
    public static void RequestRegisterPlayer(string _userName, string _password)
    {
        RegisterRequest request = new RegisterRequest();
        request.user = _userName;
        request.password = _password;
        request.ssoType = "OFFICE";
        networkLayer.Send<RegisterRequest>(CommandID.REGISTER_REQUEST, request);
    }
    #endregion

    /// <summary>
    /// Replaces the current game server with the server's recommendation before notifying
    /// listeners, so they read the new value from DataPool.
    /// </summary>
    private static void OnServerNominateAnswer(ServerNominateAnswer obj)
    {
        DataPool.Instance.GameServerInfo = obj.server;

        if (recommendServerReceived != null)
        {
            recommendServerReceived(obj.server);
        }
    }

    /// <summary>
    /// Sends a bodyless request for all servers; the reply fills DataPool.Instance.ServerList.
    /// </summary>
    public static void RequestServerList()
    {
        networkLayer.Send(CommandID.SERVER_LIST_REQUEST);
    }

    /// <summary>
    /// Caches the server list and passes the cached reference on to listeners.
    /// </summary>
    private static void OnServerListResponse(ServerListAnswer response)
    {
        // The cached list is what TryEnterRoom, TryFollowPerson and TryJoinTeam search when the
        // server prefix differs.
        DataPool.Instance.ServerList = response.serverList;// serverList;

        if (serverListEvent != null)
        {
            serverListEvent(DataPool.Instance.ServerList);
        }
    }
    #region 用户登陆
    /// <summary>
    /// Builds the login request with a timestamp and a signature. The timestamp is local
    /// DateTime.Now in ticks (100 ns units since year 1), and the signature is GetMD5 of the UTF-8
    /// bytes of user, ticks and key concatenated in that order.
    /// </summary>
    public static void RequestLogin(string _user, string _password, string _ssoType)
    {
        LoginRequest request = new LoginRequest();
        request.password = _password;
        request.ssoType = _ssoType;
        request.user = _user;
        // The channel name comes from DataPool and must be set before login.
        request.channelType = DataPool.Instance.ChannelName;

        // The same tick value goes into both request.time and the signed string, so the two stay
        // consistent within one request.
        long time = System.DateTime.Now.Ticks;
        request.time = time;
        string key = "LOGIN_SIGN_KEY_PLACEHOLDER";

        // For example, user "bob" with ticks 638000000000000000 gives "bob638000000000000000"
        // followed by the key string before hashing.
        string str = (_user + time.ToString() + key);
        request.encrypt = System.Text.Encoding.UTF8.GetBytes(str).GetMD5();

        // An empty or null SSO type leaves the previously stored platform type unchanged.
        if (!string.IsNullOrEmpty(request.ssoType))
        {
            DataPool.Instance.PlatformType = request.ssoType;
        }

        networkLayer.Send<LoginRequest>(CommandID.LOGIN_REQUEST, request);
    }

    /// <summary>
    /// Raised by OnLoginResponse with true only when the answer state is 0.
    /// </summary>
    public static event Action<bool> loginEvent;
    /// <summary>
    /// Stores the test flag, session and game user before looking at the state, so they are
    /// overwritten even on failure. State 0 counts as signed in; state 1 shows a failure prompt;
    /// states of 1000 and above show a localized server message when one is given; other states
    /// show nothing. loginEvent fires in every case.
    /// </summary>
    private static void OnLoginResponse(LoginAnswer response)
    {
        DataPool.Instance.IsTestUser = response.isTestAccounts;
        DataPool.Instance.Session = response.sessionId;
        gameUser = response.gameUser;

        bool signedIn = false;

        // Only 0 means success; every other state leaves signedIn false.
        if (response.state == 0)
        {
            signedIn = true;
        }
        else if (response.state == 1)
        {
            MessageBox.Prompt("登录验证失败", 3);

            // In the iOS check mode a failed login reopens the guest login screen.
            if (DataPool.Instance.isIosCheck)
            {
                //打开游客登录界面
                PlayerLoginUI.ShowUI();
            }
        }
        else if (response.state >= 1000)
        {
            // The server sends a localization key in extParameter for these states; an empty one
            // means no dialog.
            if (!string.IsNullOrEmpty(response.extParameter))
            {
                MessageBox.MsgBox4(L10N.Localize(response.extParameter), false);
            }

        }


        if (loginEvent != null)
        {
            loginEvent(signedIn);
        }

    }
    #endregion

    #region 角色登陆
    /// <summary>
    /// Resets the client settings to an empty JSON object, then sends the session from login. The
    /// real settings arrive later in the EnterWorld answer.
    /// </summary>
    public static void RequestLoginWorld()
    {
        DataPool.Instance.clientSetting = new JSONClass();

        WorldLoginRequest request = new WorldLoginRequest();
        request.sessionId = DataPool.Instance.Session;

        networkLayer.Send<WorldLoginRequest>(CommandID.WORLD_LOGIN_REQUEST, request);
    }

    public static event Action<WorldLoginAnswer> worldLoginEvent;

    /// <summary>
    /// State 0: a missing role raises CreateNewCharacterEvent, otherwise it continues to
    /// RequestEnterWorld, and the chosen server id is saved in PlayerPrefs. State 1: the role is
    /// online on another line. State 3: line full. State 1000: server not open yet. worldLoginEvent
    /// fires for all states, and loading is closed for every non-zero state.
    /// </summary>
    private static void OnWorldLoginResponse(WorldLoginAnswer response)
    {
        UnityEngine.Debug.Log("login world response. " + response.state);
        if (response.state == 0)
        {
            //login success.
            if (response.roleId <= 0)
            {
                UnityEngine.Debug.Log("Enter Create Character Mode");

                if (CreateNewCharacterEvent != null)
                {
                    CreateNewCharacterEvent();
                }
            }
            else
            {
                RequestEnterWorld();
            }
            // The PlayerPrefs key is the platform user id plus ".selectedSever"; without a current
            // platform it is just ".selectedSever".
            CALVADOR.IPlatform platform = PlatformManager.Current;
            //记录最后选择的区服
            PlayerPrefs.SetString((platform != null ? platform.UserID : string.Empty) + ".selectedSever", GameConfig.loginServerInfo.Id);
        }
        else if (response.state == 1)
        {
            // An absent server list is treated as empty so the lookup cannot throw; with no match
            // the prompt shows the raw nowSid instead of a name.
            List<ServerInfo> servers = DataPool.Instance.ServerList ?? new List<ServerInfo>();
            ServerInfo logined = servers.Find(s => s.serverId == response.nowSid);
            MessageBox.Prompt(string.Format(CALVADOR.L10N.Localize("角色已在线路{0}中登录！"), logined != null ? logined.serverName : response.nowSid), 3);

        }
        else if (response.state == 3)
        {
            MessageBox.Prompt(CALVADOR.L10N.Localize("该线路拥挤"), 3);
        }
        else if (response.state == 1000)
        {
            MessageBox.Prompt(CALVADOR.L10N.Localize("暂未开服，敬请期待"), 5);
        }
        if (worldLoginEvent != null)
        {
            worldLoginEvent(response);
        }

        // On success the loading overlay stays up because the flow continues to EnterWorld or
        // character creation, which close it later.
        if (response.state != 0)
        {
            //error , close loading.
            LoadingUIManager.closeLoading(true);
        }
    }
    #endregion

    #region 创建角色
    ///<summary>
    ///Request to create a role.
    ///</summary>
    public static void RequestCreateRole(CreateRoleRequest request)
    {
        // Passes the answer command id as the third argument, as do the other request methods that
        // wait on a specific reply.
        networkLayer.Send<CreateRoleRequest>(CommandID.CREATE_ROLE_REQUEST, request, (int)CommandID.CREATE_ROLE_ANSWER);
    }

    public static event Action<CreateRoleAnswer> createRoleEvent;

    /// <summary>
    /// Forwards the result to createRoleEvent; nothing is stored here.
    /// </summary>
    private static void OnCreateRoleResponse(CreateRoleAnswer response)
    {
        if (createRoleEvent != null)
        {
            createRoleEvent(response);
        }

    }
    #endregion
    #region 进入游戏
    /// <summary>
    /// Sets both clock anchors to the local UTC now, so server time equals local time until the
    /// first SystemTimeNotify calls SyncServerTime.
    /// </summary>
    public static void RequestEnterWorld()
    {
        DataPool.Instance.loginLocalTime = System.DateTime.UtcNow;
        DataPool.Instance.loginServerTime = System.DateTime.UtcNow;
        networkLayer.Send(CommandID.ENTER_WORLD_REQUEST);
    }

    public static event Action<EnterWorldAnswer> enterWorldEvent;

    /// <summary>
    /// A waiting answer only updates the queue panel and returns, leaving loading open for the next
    /// answer. Otherwise it closes loading and the panel, and stops on a failure reason. On success
    /// it resets and loads player data, sends the follow-up requests, switches to WorldMode and
    /// raises enterWorldEvent.
    /// </summary>
    public static void OnEnterWorldResponse(EnterWorldAnswer response)
    {
        LoadingIndicator.Hide();

        //显示等待界面
        if (response.isWaiting)
        {
            // The panel is created once and reused across repeated waiting answers, each of which
            // only rewrites the queue position text.
            if (waitingPanel == null)
            {
                waitingPanel = GameObject.Instantiate(Resources.Load<GameObject>("prefabs/WaitingPanel"));
            }

            if (waitingPanel)
            {
                waitingPanel.transform.Find("Message/Text").SetText(string.Format(L10N.Localize("当前服务器爆满，请耐心等待排队，前面还有<color=#c284e9>{0}</color>位玩家"), response.waitingIndex));
            }
            return;
        }
        LoadingUIManager.closeLoading(true);

        // The field keeps the destroyed object, but Unity's overloaded null check treats a
        // destroyed object as null, so the next waiting answer creates a fresh panel.
        if (waitingPanel)
        {
            UnityEngine.Object.Destroy(waitingPanel);
        }

        CALVADOR.Debugger.Log("CmdEnterWorldAnswer.execue()");

        // A failure reason aborts entry; outside the login mode the network error callback also
        // gets the reason.
        if (!string.IsNullOrEmpty(response.failureReason))
        {
            MessageBox.Prompt(response.failureReason, 3);

            if (!(GameMode.currentMode is LogonMode) && NetworkLayer.Instance.networkErrorCallback != null)
            {
                NetworkLayer.Instance.networkErrorCallback(response.failureReason);
            }
            return;
        }
        // InitData runs before any player data is written, so the values set below are not wiped
        // by it.
        DataPool.Instance.InitData();
        RequestGetApplyFriends();


        // The local player must be set here because later handlers, such as OnModifyAttribAnswer
        // and HandleInviteJoinTeamRequest, read it.
        DataPool.Instance.localPlayer = response.player;

        // Bag, negative item states and shop purchase counts are requested right after entry;
        // their answers go to BagDataManager.
        RequestPackage();
        RequestItemUseInf();

        RequestShopCount();
        // Replaces the empty object set by RequestLoginWorld with the settings string parsed from
        // the answer.
        DataPool.Instance.clientSetting = SimpleJSON.JSON.Parse(response.clientSetting);
        DataPool.Instance.myPhotos = PhotoAlbumManager.GetSelfGallery();
        RequestGetFriends();
        // The announcement request starts the chain OnGongGaoAnswer, then sign-in info, then the
        // lottery prompt; in the iOS check mode none of it starts.
        if (DataPool.Instance.isIosCheck == false)
        {
            RequestGongGao();
        }
        // Runs after the friend and apply-friend requests were sent; the lists start empty and are
        // replaced when those answers arrive.
        CleanLocalCacheData();

            // The mode switch comes before enterWorldEvent, so listeners run with WorldMode
            // already current.
            GameMode.ChangeGameMode<WorldMode>();

        if (enterWorldEvent != null)
        {
            enterWorldEvent(response);
        }

    }

    /// <summary>
    /// Clears per-session state: no team, room id 0, and empty friend and apply lists, so data from
    /// an earlier session or server is not kept after re-entering a world.
    /// </summary>
    private static void CleanLocalCacheData()
    {
        DataPool.Instance.team = null;


        RoomMode.roomID = 0;

        DataPool.Instance.friendList = new List<FriendData>();
        DataPool.Instance.applyFriendList = new List<FriendData>();

    }

    #endregion

    /// <summary>
    /// States 0, 1 and 2 mean kicked, room missing and not room master; any other state shows
    /// nothing.
    /// </summary>
    private static void OnKickPlayerAnswer(RoomMasterKillPlayerAnswer response)
    {
        switch (response.state)
        {
            case 0:
                MessageBox.Prompt(L10N.Localize("玩家已被踢出！"), 3);
                break;
            case 1:
                MessageBox.Prompt(L10N.Localize("房间不存在！"), 3);
                break;
            case 2:
                MessageBox.Prompt(L10N.Localize("你不是房主！"), 3);
                break;
        }
    }
    /// <summary>
    /// Shows the diamonds gained from a payment and hands the amount to BagDataManager, which
    /// handles the first-purchase bookkeeping.
    /// </summary>
    static private void OnPayNotify(PayNotify response)
    {
        WuPinHuoDe.ShowUI("钻石",response.gotDiamond);
        BagDataManager.Instance.UmengAndFirstBuyJewel(response.gotDiamond);
	}

    /// <summary>
    /// Updates are dropped before the local player exists and when they concern another player's
    /// uid.
    /// </summary>
    static void OnModifyAttribAnswer(ModifyAttribAnswer response)
    {
        if (DataPool.Instance.localPlayer == null)
        {
            return;
        }

        if (response.uid == DataPool.Instance.localPlayer.uid)
        {
            ModifyLocalPlayerAttrib(response.type, response.data);
        }

    }

	public static event Action<int> localPlayerPaysumEvent;

    /// <summary>
    /// data arrives as a long and is cast to int. C# casts are unchecked by default, so values
    /// above int.MaxValue wrap. Only money raises attribChange, and unknown attribute types are
    /// ignored.
    /// </summary>
    private static void ModifyLocalPlayerAttrib(AttribType type, long data)
    {
        // For example, a data value of 4294967297 becomes 1 after the cast, since only the low 32
        // bits are kept.
        switch (type)
        {
			case AttribType.ATTRIB_EXP:
				DataPool.Instance.localPlayer.exp = (int)data;
				break;
			case AttribType.ATTRIB_GRADE:
				DataPool.Instance.localPlayer.level = (int)data;
				break;
			case AttribType.ATTRIB_MONEY:
				DataPool.Instance.localPlayer.money = (int)data;
				if (attribChange != null)
					attribChange();
				break;
			case AttribType.ATTRIB_CIVILIAN_FAIL_TIMES:
				DataPool.Instance.localPlayer.civilianFailTimes = (int)data;
				break;
			case AttribType.ATTRIB_CIVILIAN_WIN_TIMES:
				DataPool.Instance.localPlayer.civilianWinTimes = (int)data;
				break;
			case AttribType.ATTRIB_HUNTER_FAIL_TIMES:
				DataPool.Instance.localPlayer.hunterFailTimes = (int)data;
				break;
			case AttribType.ATTRIB_HUNTER_WIN_TIMES:
				DataPool.Instance.localPlayer.hunterWinTimes = (int)data;
				break;
			case AttribType.ATTRIB_IDIOT_FAIL_TIMES:
				DataPool.Instance.localPlayer.idiotFailTimes = (int)data;
				break;
			case AttribType.ATTRIB_IDIOT_WIN_TIMES:
				DataPool.Instance.localPlayer.idiotWinTimes = (int)data;
				break;
			case AttribType.ATTRIB_SEER_FAIL_TIMES:
				DataPool.Instance.localPlayer.seerFailTimes = (int)data;
				break;
			case AttribType.ATTRIB_SEER_WIN_TIMES:
				DataPool.Instance.localPlayer.seerWinTimes = (int)data;
				break;
			case AttribType.ATTRIB_SORCERESS_FAIL_TIMES:
				DataPool.Instance.localPlayer.sorceressFailTimes = (int)data;
				break;
			case AttribType.ATTRIB_SORCERESS_WIN_TIMES:
				DataPool.Instance.localPlayer.sorceressWinTimes = (int)data;
				break;
			case AttribType.ATTRIB_TOTAL_TIMES:
				DataPool.Instance.localPlayer.totalTimes = (int)data;
				break;
			case AttribType.ATTRIB_TOTAL_WIN_TIMES:
				DataPool.Instance.localPlayer.totalWinTimes = (int)data;
				break;
			case AttribType.ATTRIB_WERE_WOLF_FAIL_TIMES:
				DataPool.Instance.localPlayer.wereWolfFailTimes = (int)data;
				break;
			case AttribType.ATTRIB_WERE_WOLF_WIN_TIMES:
				DataPool.Instance.localPlayer.wereWolfWinTimes = (int)data;
				break;
			default:
				break;

        }

    }


    #region 进入房间逻辑
    /// <summary>
    /// Sends the enter request for a room on the current server; cross-server ids go through
    /// TryEnterRoom instead.
    /// </summary>
    public static void RequestEnterRoom(int roomID)
    {
        EnterRoomRequest request = new EnterRoomRequest();
        request.roomId = roomID;
        networkLayer.Send<EnterRoomRequest>(CommandID.ENTER_ROOM_REQUEST, request);
    }
    /// <summary>
    /// Ids shorter than two digits cannot carry a server prefix, so they only hide the loading
    /// indicator and return.
    /// </summary>
    public static void TryEnterRoom(int roomID)
    {

        string strRoomID = roomID.ToString();
		if (strRoomID.Length < 2)
		{
			LoadingIndicator.Hide();
			return;
		}
		// The first two characters of the room id are taken as the server id. For example, room
		// 12345 gives "12". A different server switches GameServerInfo and logs out of the world
		// instead of sending the enter request; the login there reports the room again as
		// curRoomId, and WorldMode enters it then.
		string serverId = strRoomID.Substring(0, 2);
		if (serverId == DataPool.Instance.GameServerInfo.serverId)
		{
			//同服
			RequestEnterRoom(roomID);
		}
		else
		{
			// If no cached server matches the prefix, nothing is sent and no logout happens.
			ServerInfo serverInfo = DataPool.Instance.ServerList.Find(it => { return it.serverId == serverId; });
			if (serverInfo != null)
			{
				DataPool.Instance.GameServerInfo = serverInfo;
				// The logout answer closes the socket; the room is entered after logging in to the
				// new server.
				RequestLogoutWorld();
				LoadingIndicator.Hide();
			}
		}
    }
    /// <summary>
    /// Closes the matchmaking overlay and records the room type as PlayerMode before listeners run,
    /// so they already see the new mode.
    /// </summary>
    private static void OnEnterRoomAnswer(EnterRoomAnswer Answer)
    {
		LoadingUIManager.CloseMatchLoading();
		
		DataPool.Instance.PlayerMode = Answer.roomType;

		if (enterRoomAnswerEvent != null)
            enterRoomAnswerEvent(Answer);
    }
	private static void OnEnterRoomNotify(EnterRoomNotify notify)
	{
		if (enterRoomNotifyEvent != null)
			enterRoomNotifyEvent(notify);
	}

    #endregion

    #region 离开房间逻辑

    /// <summary>
    /// Sends an empty exit request; the reply goes to exitRoomAnswerEvent, while other players
    /// leaving arrive as ExitRoomNotify.
    /// </summary>
    public static void RequestExitRoom()
    {
        ExitRoomRequest request = new ExitRoomRequest();
        networkLayer.Send<ExitRoomRequest>(CommandID.EXIT_ROOM_REQUEST, request, (int)CommandID.EXIT_ROOM_ANSWER);

    }
    static void OnExitRoomAnswer(ExitRoomAnswer answer)
    {
        if (exitRoomAnswerEvent != null)
        {
            exitRoomAnswerEvent(answer);
        }
    }
    static void OnExitRoomNotify(ExitRoomNotify notify)
    {
        if (exitRoomNotifyEvent != null)
        {
            exitRoomNotifyEvent(notify);
        }
    }

	static void OnLastEnterRoomNotify()
	{
		int lastRoomID = 0;
		DataPool.Instance.needClientMacros.Add("ENTERROOM " + lastRoomID);
	}

    #endregion

    #region 创建房间逻辑

    /// <summary>
    /// Copies the room options into a request; the job list is appended to the request's own jobs
    /// collection rather than replacing it.
    /// </summary>
    public static void CreateRoomRequest(string name, string password, bool isShow, CreateTeamType roomType, int speakTime, List<int> jobs)
    {
        CreateRoomRequest request = new CreateRoomRequest();
        request.name = name;
        request.password = password;
        request.isShow = isShow;
        request.roomType = roomType;
        request.speakTime = speakTime;
        request.jobs.AddRange(jobs);
        networkLayer.Send<CreateRoomRequest>(CommandID.CREATE_ROOM_REQUEST, request);

    }
    static void OnCreateRoomAnswer(CreateRoomAnswer answer)
    {
        if (createRoomAnswerEvent != null)
        {
            createRoomAnswerEvent(answer);
        }
    }
    #endregion

    #region 更变准备状态
    /// <summary>
    /// The protocol carries readiness as an int: true sends 1 and false sends 0.
    /// </summary>
    public static void ChangeReadyRequest(bool _readyState)
    {
        ChangeReadyRequest request = new ChangeReadyRequest();
        request.readyState = _readyState ? 1 : 0;
        networkLayer.Send<ChangeReadyRequest>(CommandID.CHANGE_READY_REQUEST, request);
    }

    private static void OnChangeReadyNotify(ChangeReadyNotify notify)
    {
        if (changeReadyNotifyEvent != null)
        {
            changeReadyNotifyEvent(notify);
        }
    }

    #endregion

    /// <summary>
    /// Room chat history is cleared before listeners run, so the end-of-game UI starts with an
    /// empty chat list.
    /// </summary>
    private static void OnEndGameNotify(EndGameNotify notify)
    {
        ChatMode.roomChatInfoList.Clear();
        if (endGameNotifyEvent != null)
        {
            endGameNotifyEvent(notify);
        }
    }

    #region 开始游戏
    /// <summary>
    /// These forward the readiness and game-start notices unchanged to their Action fields; no
    /// state is kept here.
    /// </summary>
    private static void OnReadyFinishNotify(ReadyFinishNotify notify)
    {
        if (readyFinishNotifyEvent != null)
        {
            readyFinishNotifyEvent(notify);
        }
    }

    private static void OnEndReadyFinishNotify(EndReadyFinishNotify notify)
    {
        if (endReadyFinishNotifyEvent != null)
        {
            endReadyFinishNotifyEvent(notify);
        }
    }

    private static void OnBeginGameNotify(BeginGameNotify notify)
    {
        if (beginGameNotifyEvent != null)
        {
            beginGameNotifyEvent(notify);
        }
    }

    private static void OnExecGameNotify(ExecGameNotify notify)
    {
        if (execGameNotifyEvent != null)
        {
            execGameNotifyEvent(notify);
        }
    }

    #endregion


    private static void OnPlayerSpeakNotify(PlayerSpeakNotify notify)
    {
        if (playerSpeakNotifyEvent != null)
        {
            playerSpeakNotifyEvent(notify);
        }
    }

    #region 结束发言请求
    /// <summary>
    /// Sends an empty end-of-speech request; the server answers all players through
    /// PlayerEndSpeakNotify.
    /// </summary>
    public static void PlayerEndSpeakRequest()
    {
        PlayerEndSpeakRequest request = new PlayerEndSpeakRequest();
        networkLayer.Send<PlayerEndSpeakRequest>(CommandID.PLAYER_END_SPEAK_REQUEST, request);
    }

    private static void OnPlayerEndSpeakNotify(PlayerEndSpeakNotify notify)
    {
        if (playerEndSpeakNotifyEvent != null)
        {
            playerEndSpeakNotifyEvent(notify);
        }
    }
    #endregion

    #region 游戏中操作

    /// <summary>
    /// Sends one in-game action: the enum is sent as its int value and objs as the target player
    /// id. The result comes back as PlayerExecAnswer to the sender and PlayerExecNotify to others.
    /// </summary>
    public static void PlayerExecRequest(PlayerExecType type, int objs)
    {

        UnityEngine.Debug.Log("PlayerExecType:" + type);
        PlayerExecRequest request = new PlayerExecRequest();
        request.objs = objs;
        request.type = (int)type;
        networkLayer.Send<PlayerExecRequest>(CommandID.PLAYER_EXEC_REQUEST, request);
    }
    private static void OnPlayerExecAnswer(PlayerExecAnswer answer)
    {
        if (playerExecAnswerEvent != null)
        {
            playerExecAnswerEvent(answer);
        }
    }
    private static void OnPlayerExecNotify(PlayerExecNotify notify)
    {
        if (playerExecNotifyEvent != null)
        {
            playerExecNotifyEvent(notify);
        }
    }

    /// <summary>
    /// Vote, job and stand notices are forwarded unchanged; the UI holds all the game state.
    /// </summary>
    private static void OnVoteNotify(VoteNotify notify)
    {
        if (VoteNotifyEvent != null)
        {
            VoteNotifyEvent(notify);
        }
    }

    private static void OnJobDataNotify(JobDataNotify notify)
    {
        if (JobDataNotifyEvent != null)
        {
            JobDataNotifyEvent(notify);
        }
    }

    private static void OnStandNotify(StandNotify notify)
    {
        if (StandNotifyEvent != null)
        {
            StandNotifyEvent(notify);
        }
    }

    #endregion


    #region 获取房间信息
    /// <summary>
    /// Requests the current room's full state; the answer only reaches getRoomInfoAnswerEvent.
    /// </summary>
    public static void GetRoomInfoRequest()
    {
        GetRoomInfoRequest request = new GetRoomInfoRequest();
        networkLayer.Send<GetRoomInfoRequest>(CommandID.GET_ROOM_INFO_REQUEST, request, (int)CommandID.GET_ROOM_INFO_ANSWER);
    }
    private static void OnGetRoomInfoAnswer(GetRoomInfoAnswer answer)
    {
        if (getRoomInfoAnswerEvent != null)
        {
            getRoomInfoAnswerEvent(answer);
        }
    }
    private static void OnChangeProcessTimeNofify(ChangeProcessTimeNofify notify)
    {
        if (changeProcessTimeNofifyEvent != null)
        {
            changeProcessTimeNofifyEvent(notify);
        }
    }


    #endregion
    /// <summary>
    /// Each time notice resets the heartbeat counter on the network layer and refreshes the clock
    /// anchors.
    /// </summary>
    public static void OnSystemTimeSyncNotify(SystemTimeNotify notify)
    {
		NetworkLayer.Instance.mHeartBeatTickTime = 0;
        SyncServerTime(notify.now);
    }

    /// <summary>
    /// The server time is in milliseconds since 1970-01-01; for example 1000 gives 00:00:01 on that
    /// day. It is stored next to the local UTC time taken at the same moment.
    /// </summary>
    public static void SyncServerTime(long time)
    {
        DataPool.Instance.loginLocalTime = System.DateTime.UtcNow;
        DataPool.Instance.loginServerTime = (new DateTime(1970, 1, 1, 0, 0, 0)).AddMilliseconds(time);
    }

    /// <summary>
    /// Turns off the disconnect event before logging out, because the server answer leads to a
    /// socket close that must not be reported as a lost connection.
    /// </summary>
    public static void RequestLogoutWorld()
    {
		//used to avoid character disconnect event.
		networkLayer.raiseDisconnectEvent = false;
        WorldLogoutRequest request = new WorldLogoutRequest();
        networkLayer.Send<WorldLogoutRequest>(CommandID.WORLD_LOGOUT_REQUEST, request);
    }

    /// <summary>
    /// Raised after the socket is closed in OnWorldLogoutResponse; server switches continue from
    /// there.
    /// </summary>
    public static event Action logoutWorldEvent;

	/// <summary>
	/// 服务器在 WORLD_LOGIN_ANSWER 返回之后 自行断开socket连接 。客户端首次发起断开socket的操作。
	/// </summary>
	/// <param name="response">Response.</param>
    private static void OnWorldLogoutResponse(WorldLogoutAnswer response)
    {
        // The socket is closed before listeners run, so they work with a closed connection.
        networkLayer.Close();
        if (logoutWorldEvent != null)
        {
            logoutWorldEvent();
        }
    }


    #region 好友功能

    /// <summary>
    /// Saves the client settings string on the server; no answer handler is registered for it.
    /// </summary>
    public static void RequestSaveClientSettings(string clientSettings)
    {
        ClientSettingSaveRequest request = new ClientSettingSaveRequest();
        request.clientSetting = clientSettings;
        networkLayer.Send<ClientSettingSaveRequest>(CommandID.CLIENT_SETTING_SAVE_REQUEST, request);
    }
    /// <summary>
    /// Asks for the friend list; the answer replaces DataPool.Instance.friendList wholesale.
    /// </summary>
    public static void RequestGetFriends()
    {
        GetFriendsRequest request = new GetFriendsRequest();
        networkLayer.Send<GetFriendsRequest>(CommandID.GET_FRIENDS_REQUEST, request, (int)CommandID.GET_FRIENDS_ANSWER);
    }
    /// <summary>
    /// The old list is discarded, not merged, before GetFriendsAction fires.
    /// </summary>
    static void OnGetFriendsAnswer(GetFriendsAnswer answer)
    {
        DataPool.Instance.friendList = answer.friends;
        if (GetFriendsAction != null)
            GetFriendsAction();
    }
    /// <summary>
    /// A request to add oneself returns before sending; the local player must already be set.
    /// </summary>
    public static void RequestAddFriend(int uid)
    {
        if (uid.Equals(DataPool.Instance.localPlayer.uid))
        {
            return;
        }
        AddFriendRequest request = new AddFriendRequest();
        request.uid = uid;
        networkLayer.Send<AddFriendRequest>(CommandID.ADD_FRIEND_REQUEST, request);
    }
    /// <summary>
    /// States 0 and 1 show sent or failed; other states show nothing.
    /// </summary>
    static void OnAddFriendAnswer(AddFriendAnswer addfriendAnswer)
    {
        switch (addfriendAnswer.state)
        {
            case 0:
                MessageBox.Prompt(L10N.Localize("请求添加好友发送成功"), 3);
                break;
            case 1:
                MessageBox.Prompt(L10N.Localize("请求添加好友发送失败"), 3);
                break;
        }
    }
    /// <summary>
    /// Asks the player whether to accept the request; the dialog callback answers the server with
    /// the requester's uid and the choice.
    /// </summary>
    static void OnAddFriendNotify(AddFriendNotify addFriendNotify)
    {
        MessageBox.MsgBox(
            string.Format(L10N.Localize("<color=#FF4747>{0}</color>添加你为好友，是否同意？"), addFriendNotify.fdata.name),
            false,
            new MsgSelectHandler((bool isAgreed) =>
            {
                //响应回调
                RequestHandleAddFriend(addFriendNotify.fdata.uid, isAgreed);
            }));
    }
    /// <summary>
    /// The protocol's ender field uses 0 for accept and 1 for decline.
    /// </summary>
    public static void RequestHandleAddFriend(int uid, bool isAgree)
    {
        HandleAddFriendRequest request = new HandleAddFriendRequest();
        request.uid = uid;
        request.ender = isAgree ? 0 : 1;
        networkLayer.Send<HandleAddFriendRequest>(CommandID.HANDLE_ADDFRIEND_REQUEST, request);
    }
    /// <summary>
    /// On success the new friend is added only if no entry with the same uid exists, so repeated
    /// answers do not create duplicates; the list event fires either way.
    /// </summary>
    static void OnHandleAddFriendAnswer(HandleAddFriendAnswer answer)
    {
        if (answer.state == 0)
        {
            MessageBox.Prompt(L10N.Localize("处理成功"), 3);
            var hasFriend = DataPool.Instance.friendList.Find(friend =>
            {
                return answer.fdata.uid == friend.uid;
            });
            if (hasFriend == null)
            {
                DataPool.Instance.friendList.Add(answer.fdata);
            }
            if (UpdateFriendListEvent != null)
                UpdateFriendListEvent();
        }
        else
        {
            MessageBox.Prompt(L10N.Localize("处理失败"), 3);
        }
    }
    /// <summary>
    /// ender 0 means the other player accepted: the friend is added without duplicates and the list
    /// event fires. Any other value only shows the refusal.
    /// </summary>
    static void OnHandleAddFriendNotify(HandleAddFriendNotify answer)
    {
        if (answer.ender == 0)
        {
            var hasFriend = DataPool.Instance.friendList.Find(friend =>
            {
                return answer.fdata.uid == friend.uid;
            });
            if (hasFriend == null)
            {
                DataPool.Instance.friendList.Add(answer.fdata);
            }
            if (UpdateFriendListEvent != null)
                UpdateFriendListEvent();
            MessageBox.Prompt(string.Format(L10N.Localize("您与<color=#D1FF00>{0}</color>已成为好友"), answer.fdata.name), 3);
        }
        else
        {
            MessageBox.Prompt(string.Format(L10N.Localize("<color=#D1FF00>{0}</color>不同意成为您的好友"), answer.fdata.name), 3);
        }
    }
    /// <summary>
    /// Asks the server to remove a friend; the local list changes only when the answer reports
    /// success.
    /// </summary>
    public static void RequestDeleteFriend(int uid)
    {
        DeleteFriendRequest request = new DeleteFriendRequest();
        request.uid = uid;
        networkLayer.Send<DeleteFriendRequest>(CommandID.DELETE_FRIEND_REQUEST, request);
    }
    /// <summary>
    /// On success the friend is removed by uid. If it is not in the local list, the handler returns
    /// without a prompt or a list event.
    /// </summary>
    static void OnDeleteFriendAnswer(DeleteFriendAnswer answer)
    {
        UnityEngine.Debug.Log("delete friend " + answer.uid);
        UnityEngine.Debug.Log("zongshu:=" + DataPool.Instance.friendList.Count);
        if (answer.state == 0)
        {
            var index = DataPool.Instance.friendList.FindIndex(fr => fr.uid == answer.uid);
            if (index == -1) return;
            var deleted = DataPool.Instance.friendList[index];
            if (DataPool.Instance.friendList.Contains(deleted))
            {
                DataPool.Instance.friendList.Remove(deleted);
            }
            if (UpdateFriendListEvent != null)
                UpdateFriendListEvent();
            MessageBox.Prompt(L10N.Localize("好友删除成功"), 3);
        }
        else
        {
            MessageBox.Prompt(L10N.Localize("好友删除失败"), 3);
        }
    }
    /// <summary>
    /// Removes the friend when another player deletes us; this path raises no
    /// UpdateFriendListEvent.
    /// </summary>
    static void OnDeleteFriendNotify(DeleteFriendNotify obj)
    {
        var deleted = DataPool.Instance.friendList.Find(it =>
        {
            return it.uid == obj.uid;
        });
        if (deleted != null)
        {
            DataPool.Instance.friendList.Remove(deleted);
        }
    }
    /// <summary>
    /// Name search; the matches go to findFriendByNameDataAction and are not cached.
    /// </summary>
    public static void RequestFindFriendByName(string name)
    {
        FindFriendByNameRequest request = new FindFriendByNameRequest();
        request.name = name;
        networkLayer.Send<FindFriendByNameRequest>(CommandID.FIND_FRIEND_BY_NAME_REQUEST, request);
    }
    public static void OnFindFriendByNameAnswer(FindFriendByNameAnswer answer)
    {
        if (findFriendByNameDataAction != null)
            findFriendByNameDataAction(answer.friends);
    }
    /// <summary>
    /// Asks for one player's details; the answer's fdata goes to GetFriendDataAnswerAction.
    /// </summary>
    public static void RequestGetFriendData(int id)
    {
        GetFriendDataRequest request = new GetFriendDataRequest();
        request.id = id;
        networkLayer.Send<GetFriendDataRequest>(CommandID.GET_FRIEND_DATA_REQUEST, request);
    }
    public static void OnGetFriendDataAnswer(GetFriendDataAnswer answer)
    {
        if (GetFriendDataAnswerAction != null)
            GetFriendDataAnswerAction(answer.fdata);
    }

    /// <summary>
    /// The server id is passed in rather than taken from an id prefix. On another server the client
    /// switches GameServerInfo, queues a "FOLLOWFRIEND {uid}" macro and logs out; on the same
    /// server it sends the follow request at once.
    /// </summary>
    public static void TryFollowPerson(string serverId, int uid)
    {
        if (serverId != DataPool.Instance.GameServerInfo.serverId)
        {
            // With no matching cached server, nothing happens.
            ServerInfo serverInfo = DataPool.Instance.ServerList.Find(it => { return it.serverId == serverId; });
            if (serverInfo != null)
            {
                DataPool.Instance.GameServerInfo = serverInfo;
                //退出时继续进入房间		
                DataPool.Instance.needClientMacros.Add("FOLLOWFRIEND " + uid);
                RequestLogoutWorld();
            }
        }
        else
        {
            RequestFollowFriend(uid);
        }
    }

    public static void RequestFollowFriend(int id)
    {
        FollowFriendRequest request = new FollowFriendRequest();
        request.uid = id;
        networkLayer.Send<FollowFriendRequest>(CommandID.FOLLOW_FRIEND_REQUEST, request);
    }
    /// <summary>
    /// Failure shows a prompt, but the answer goes to FollowFriendAnswerAction in both cases.
    /// </summary>
    public static void OnFollowFriendAnswer(FollowFriendAnswer answer)
    {
        if (answer.state != 0)
        {
            MessageBox.Prompt(L10N.Localize("跟随失败"), 3);
        }

        if (FollowFriendAnswerAction != null)
            FollowFriendAnswerAction(answer);
    }
    /// <summary>
    /// Asks who has applied to be our friend; the answer replaces
    /// DataPool.Instance.applyFriendList.
    /// </summary>
    public static void RequestGetApplyFriends()
    {
        GetApplyFriendsRequest request = new GetApplyFriendsRequest();
        networkLayer.Send<GetApplyFriendsRequest>(CommandID.GET_APPLY_FRIENDS_REQUEST, request);
    }
    static void OnGetApplyFriendAnswer(GetApplyFriendsAnswer answer)
    {
        DataPool.Instance.applyFriendList = answer.friends;
        if (GetApplyFriendsAction != null)
            GetApplyFriendsAction(answer.friends);
    }
    /// <summary>
    /// Only players already in the friend list are updated; for them the new server id replaces
    /// nowSid before the change is raised.
    /// </summary>
    static void OnPlayerOnlineChangeNotify(PlayerOnlineChangeNotify obj)
    {
        var fr = DataPool.Instance.friendList.Find(it =>
        {
            return it.uid == obj.uid;
        });
        if (fr != null)
        {
            fr.nowSid = obj.nowSid;
            if (PlayerOnlineChangeNotifyAction != null)
                PlayerOnlineChangeNotifyAction(fr);
        }
    }
    #endregion

    /// <summary>
    /// Sends a new avatar URL; the answer goes unchanged to ChangeHeadAction.
    /// </summary>
    public static void RequestChangeHeadUrl(string head)
    {
        changeHeadUrlRequest request = new changeHeadUrlRequest();
        request.head = head;
        networkLayer.Send<changeHeadUrlRequest>(CommandID.CHANGE_HEAD_URL_REQUEST, request);
    }
    static void OnChangeHeadUrlAnswer(changeHeadUrlAnswer obj)
    {
        if (ChangeHeadAction != null)
            ChangeHeadAction(obj);
    }
    #region 商店请求
    /// <summary>
    /// Asks for purchase counts; BagDataManager uses the answer for its first-purchase handling.
    /// </summary>
    public static void RequestShopCount()
    {
        PayTimesRequest _request = new PayTimesRequest();
        networkLayer.Send<PayTimesRequest>(CommandID.PAY_TIMES_REQUEST, _request);
    }

    public static void OnShopAnswer(PayTimesAnswer answer)
    {
        BagDataManager.Instance.FirstBuyJewel(answer);
    }
    #endregion
    #region 创建队伍

    public static void RequestCreateTeam(CreateTeamType type)
    {
        CreateTeamRequest request = new CreateTeamRequest();
        request.teamType = type;
        networkLayer.Send<CreateTeamRequest>(CommandID.CREATE_TEAM_REQUEST, request);
    }
    /// <summary>
    /// Replaces any existing team with a new one built from the answer's team id before notifying
    /// listeners.
    /// </summary>
    static void OnCreateTeamAnswer(CreateTeamAnswer answer)
    {
        DataPool.Instance.team = new Team();
        DataPool.Instance.team.CreateTeam(answer.teamId);
        if (createTeamAnswerAction != null)
            createTeamAnswerAction(answer);
    }

    #endregion

    #region 邀请组队
    ///<summary>
    /// 邀请加入游戏
    ///</summary>
    public static void RequestInviteJoinTeam(int uid)
    {
        // Invites a player by uid into the current team; the invitee receives
        // InviteJoinTeamNotify.
        InviteJoinTeamRequest request = new InviteJoinTeamRequest();
        request.uid = uid;
        networkLayer.Send<InviteJoinTeamRequest>(CommandID.INVITE_JOIN_TEAM_REQUEST, request);
    }
    /// <summary>
    /// The dialog's choice is sent back with the invite's team id.
    /// </summary>
    static void OnInviteJoinTeamNotify(InviteJoinTeamNotify obj)
    {
        // The dialog and InviteJoinTeamNotifyAction both fire. The dialog's choice maps to ender 0
        // for accept and 1 for decline.
        MessageBox.MsgBox(
            string.Format(L10N.Localize("<color=#D1FF00>{0}</color>邀请你进入房间，是否进入？"), obj.player.name),
            false,
            new MsgSelectHandler((bool isOk) =>
            {
                //响应回调
                if (isOk)
                {
                    HandleInviteJoinTeamRequest(0, obj.teamId);
                }
                else
                {
                    HandleInviteJoinTeamRequest(1, obj.teamId);
                }
            }));
        if (InviteJoinTeamNotifyAction != null)
            InviteJoinTeamNotifyAction(obj);
    }
    /// <summary>
    /// Reports the invite choice with the local player's uid; on accept (ender 0) it also tries to
    /// join the team, which may switch servers.
    /// </summary>
    public static void HandleInviteJoinTeamRequest(int ender, int teamId)
    {
        HandleInviteJoinTeamRequest request = new HandleInviteJoinTeamRequest();
        request.ender = ender;
        request.teamId = teamId;
        request.iUid = DataPool.Instance.localPlayer.uid;
        networkLayer.Send<HandleInviteJoinTeamRequest>(CommandID.HANDLE_INVITE_JOIN_TEAM_REQUEST, request);
		if(ender == 0)
		{
			TryJoinTeam(teamId, true);
		}
    }

	/// <summary>
	/// The first two digits of the team id name its server; for example team 31005 targets server
	/// "31" and team 7 is ignored because it has no prefix. The same server sends the join request.
	/// Another server queues a "JOINTEAM {teamId}" macro, switches GameServerInfo and logs out. A
	/// missing server list or no matching server shows a "not found" prompt unless isShowTip is
	/// false.
	/// </summary>
	public static void TryJoinTeam(int teamId, bool isShowTip = true)
	{
		string str = teamId.ToString();
		if (str.Length < 2)
		{
			return;
		}
		string serverId = str.Substring(0, 2);

		if (serverId == DataPool.Instance.GameServerInfo.serverId)
		{
			//同服
			RequestJoinTeam(teamId);
		}
		else
		{
			//不同服
			if (DataPool.Instance.ServerList == null)
			{
				if (isShowTip) 
				{
					MessageBox.Prompt (L10N.Localize("房间号不存在"), 3);
				}
				return;
			}
			ServerInfo serverInfo = DataPool.Instance.ServerList.Find(it => { return it.serverId == serverId; });
			if (serverInfo != null)
			{
				DataPool.Instance.GameServerInfo = serverInfo;
				DataPool.Instance.needClientMacros.Add("JOINTEAM " + teamId);
				RequestLogoutWorld();
			}
			else
			{
				if (isShowTip) 
				{
					MessageBox.Prompt(L10N.Localize("房间号不存在"), 3);
				}
			}
		}
	}

    /// <summary>
    /// The player's name is shown only if they are in our friend list; the notice goes to the
    /// Action either way.
    /// </summary>
    static void OnHandleInviteJoinTeamNotify(HandleInviteJoinTeamNotify obj)
    {
        var fri = DataPool.Instance.friendList.Find(it =>
        {
            return it.uid == obj.handleUid;
        });
        if (obj.ender == 0)
        {
            if (fri != null)
                MessageBox.Prompt(string.Format(L10N.Localize("{0}同意加入队伍"), fri.name), 3);
        }
        else
        {
            if (fri != null)
                MessageBox.Prompt(string.Format(L10N.Localize("{0}拒绝加入队伍"), fri.name), 3);
        }
        if (HandleInviteJoinTeamNotifyAction != null)
            HandleInviteJoinTeamNotifyAction(obj);
    }
    #endregion
    #region 领奖
    ///<summary>
    /// 兑换CDKey
    ///</summary>
    public static void RequestCDKey(string _cdKey)
    {
        // Sends the code and waits on EXCHANGE_ANSWER.
        ExchangeRequest request = new ExchangeRequest();
        request.code = _cdKey;
        networkLayer.Send<ExchangeRequest>(CommandID.EXCHANGE_REQUEST, request,(int)CommandID.EXCHANGE_ANSWER);
    }

    /// <summary>
    /// Success shows the diamonds gained; expired, used, invalid and same-batch codes report an
    /// error. Other codes show nothing.
    /// </summary>
    public static void OnCDKeyAnswer(ExchangeAnswer _answer)
    {
        switch (_answer.errorCode)
        {
            case ExchangeErrorCode.SUCCEES:

				WuPinHuoDe.ShowUI("钻石", _answer.gold);

                break;
            case ExchangeErrorCode.ProductionDate:
                GameError.OnGameError(null, L10N.Localize("兑换码已失效！"));
                break;
            case ExchangeErrorCode.BeExchanged:
                GameError.OnGameError(null, L10N.Localize("兑换码已被使用！"));
                break;
            case ExchangeErrorCode.InvalidCode:
                GameError.OnGameError(null, L10N.Localize("无效的兑换码！"));
                break;
            case ExchangeErrorCode.Reuse:
                GameError.OnGameError(null, L10N.Localize("已使用过相同批次的！"));
                break;
        }
    }
    #endregion

    #region 签到
    /// <summary>
    /// The answer reports success and diamonds; failure shows nothing.
    /// </summary>
    public static void RequestQianDao()
    {
        CheckInRequest _request = new CheckInRequest();
        networkLayer.Send<CheckInRequest>(CommandID.CHECK_IN_REQUEST, _request,(int)CommandID.CHECK_IN_ANSWER);
    }

    public static void OnQianDaoAnswer(CheckInAnswer _answer)
    {
        if (_answer.succ == true)
        {
            QianDaoUI.QianDao_chenggong();


            WuPinHuoDe.ShowUI("钻石", _answer.gold);

        }
    }
    #endregion



    #region 签到信息

    public static void RequestQianDaoXinXi()
    {
        CurrCheckInInfoRequest _request = new CurrCheckInInfoRequest();
        networkLayer.Send<CurrCheckInInfoRequest>(CommandID.CURR_CHECK_IN_INFO_REQUEST, _request);
    }

    /// <summary>
    /// If today's reward was not collected the sign-in UI opens; otherwise the chain moves on to
    /// the lottery prompt, except in the iOS check mode.
    /// </summary>
    public static void OnQianDaoXinXiAnswer(CurrCheckInInfoAnswer _answer)
    {

        if (_answer.gotReward == false)
        {
            QianDaoUI.ShowUI(_answer);
        }
        else if (DataPool.Instance.isIosCheck == false)
        {
            // Passing false means the lottery panel opens only when draws remain.
            LotteryUI_Request(false);
        }
    }
    #endregion
    #region 告发好友
    /// <summary>
    /// Reports a player; the local uid is sent as the reporter and the reason id is cast to the
    /// InformReason enum. Only a state 0 answer shows success.
    /// </summary>
    public static void RequestInformFriend(int _uid, int _reasonID, string _reason)
    {
        InformFriendRequest _request = new InformFriendRequest();
        _request.playerID = _uid;
        _request.whistleblowerID = DataPool.Instance.LocalUID; _request.reasonInform = (InformReason)_reasonID;
        _request.otherReason = _reason;
        networkLayer.Send<InformFriendRequest>(CommandID.INFORM_FRIEND_REQUEST, _request, (int)CommandID.INFORM_FRIEND_ANSWER);
    }
    static void OnInformFriendAnswer(InformFriendAnswer _answer)
    {
        if (_answer.state == 0)
        {
            InformFriendUI.InformSucceed();
        }
    }
    #endregion

    #region 购买道具
    /// <summary>
    /// Sends a purchase of _num of item _id and waits on BUY_ITEMS_ANSWER.
    /// </summary>
    public static void OnBuyItemsRequest(int _id, int _num)
    {
        BuyItemsRequest _request = new BuyItemsRequest();
        _request.item_id = _id;
        _request.item_num = _num;
        networkLayer.Send<BuyItemsRequest>(CommandID.BUY_ITEMS_REQUEST, _request, (int)CommandID.BUY_ITEMS_ANSWER);
    }
    /// <summary>
    /// Success refreshes the money display; a lack of diamonds opens the diamond purchase screen.
    /// Other error codes only prompt or do nothing.
    /// </summary>
    public static void OnBuyItemsAnswer(BuyItemsAnswer _answer)
    {
        switch (_answer.errorBuyItems)
        {

            case BuyItemsError.BUY_SUCCESS:
                MessageBox.Prompt(L10N.Localize("购买成功"), 3);
                MainUI.OnMoneyUpdate();
                break;
            case BuyItemsError.NO_ITEM:
                MessageBox.Prompt(L10N.Localize("道具不存在"), 3);
                break;
            case BuyItemsError.NO_DIAMOND:
                MessageBox.Prompt(L10N.Localize("钻石不够"), 3);
                BuyDiamondUI.instance.OnJewelBtn();
                break;
            case BuyItemsError.INVALID_ITEM_NUM:
                MessageBox.Prompt(L10N.Localize("购买数量无效"), 3);
                break;
        }
    }
    #endregion

    #region  请求道具使用 
    /// <summary>
    /// Asks to use _num of item _id; bag changes arrive separately as PackageChangeNotify.
    /// </summary>
    public static void RequestUsePackageItem(int _id, int _num)
    {
        UsePackageItemRequest _request = new UsePackageItemRequest();
        _request.id = _id;
        _request.num = _num;
        networkLayer.Send<UsePackageItemRequest>(CommandID.USE_PACKAGE_ITEMS_REQUEST, _request);
    }
    static void OnUsePackageItemAnswer(UsePackageItemAnswer _answer)
    {
        // Success is state 1 here, unlike most answers in this class where success is 0.
        if (_answer.state == 1)
        {
            MessageBox.Prompt(L10N.Localize("使用成功"), 3);
            if (BagDataManager.isBagUI)
            {
                BuyDiamondUI.instance.ResetData();
            }
        }
     }
    /// <summary>
    /// Use and buy changes both update the bag, and only use changes are sent to statistics; other
    /// reasons are ignored.
    /// </summary>
    static void OnPackageChangeNotify(PackageChangeNotify _notify)
    {
        switch (_notify.changeReason)
        {

            case PackageChangeReason.FROM_USE:
                BagDataManager.Instance.UpdateBag(_notify);
                BagDataManager.Instance.UmengPropStatistics(_notify);
                break;
            case PackageChangeReason.FROM_BUY:
                BagDataManager.Instance.UpdateBag(_notify);
                break;
        }
    }

    #endregion
    #region 背包负面道具状态请求
    /// <summary>
    /// Asks for active negative item effects; the answer goes to BagDataManager.
    /// </summary>
    public static void RequestItemUseInf()
    {
        ItemUseInfRequest _request = new ItemUseInfRequest();
        networkLayer.Send<ItemUseInfRequest>(CommandID.ITEM_USE_INF_REQUEST, _request,(int)CommandID.ITEM_USE_INF_ANSWER);
    }
    private static void OnItemUseInfAnswer(ItemUseInfAnswer _answer)
    {
        BagDataManager.Instance.UsePropStateData(_answer);
    }
    #endregion
    #region 请求背包
    /// <summary>
    /// Asks for the full bag; the answer replaces the bag contents.
    /// </summary>
    public static void RequestPackage()
    {
        PackageRequest _request = new PackageRequest();
        networkLayer.Send<PackageRequest>(CommandID.PACKAGE_REQUEST,_request,(int)CommandID.PACKAGE_ANSWER);
    }
    private static void OnPackageAnswer(PackageAnswer _answer)
    {
        // Clearing first makes the answer a full replacement rather than a merge.
        BagDataManager.Instance.mBagData.Clear();
        BagDataManager.Instance.InitBagData(_answer);
    }
    #endregion
    #region 跑马灯
    /// <summary>
    /// Each marquee notice is shown directly.
    /// </summary>
    public static void OnPaoMaDeng(HorseRaceLampNotify _answer)
    {
        PaoMaDengUI.ShowUI(_answer);
    }
    #endregion
    #region 请求公告
    /// <summary>
    /// Asks for the announcement; the answer decides whether the sign-in prompt follows.
    /// </summary>
    public static void RequestGongGao()
    {
        AnnouncementRequest _request = new AnnouncementRequest();
        networkLayer.Send<AnnouncementRequest>(CommandID.ANNOUNCEMENT_REQUEST, _request,(int)CommandID.ANNOUNCEMENT_ANSWER);



    }
    /// <summary>
    /// Stores the notice. A non-empty title and content open the announcement unless PlayerPrefs
    /// holds a nonzero value under today's short date string. Otherwise, or when the notice is
    /// empty, it goes straight to the sign-in info request.
    /// </summary>
    public static void OnGongGaoAnswer(AnnouncementAnswer _answer)
    {
        DataPool.Instance.Notice = _answer;
        if (_answer.title != string.Empty && _answer.content != string.Empty)
        {
            // GetInt returns 0 when the key is missing, so on a day with no stored value the
            // announcement shows. The key's format follows the current culture's short date.
            int today = PlayerPrefs.GetInt(System.DateTime.Now.ToShortDateString());
            if (today == 0)
            {
                GongGaoUI.ShowUI();
            }
            else
            {
                RequestQianDaoXinXi();
            }
        }
        else
        {
            RequestQianDaoXinXi();
        }
    }

    #endregion

    #region 加入组队

    /// <summary>
    /// 加入队伍
    /// </summary>
    /// <param name="teamId"></param>
    public static void RequestJoinTeam(int teamId)
    {
        // Joins a team on the current server; TryJoinTeam handles ids from other servers.
        JoinTeamRequest request = new JoinTeamRequest();
        request.teamId = teamId;
        networkLayer.Send<JoinTeamRequest>(CommandID.JOIN_TEAM_REQUEST, request);
    }
    #endregion
    #region 选择职业
    /// <summary>
    /// Shows the role-selection UI with its initial data; later changes come through
    /// OnRobJobNotify.
    /// </summary>
    public static void OnInitRobJobNotify(InitRobJobNotify _answer)
    {
        QiangShenFenUI.ShowUI(_answer);
    }
    #endregion
    #region 准备游戏倒计时
    /// <summary>
    /// Forwards the ready countdown unchanged.
    /// </summary>
    public static void OnReadyGameCDNotify(StartGameCdNotify _notify)
    {
        if (ReadyGameCDNotifyEvent != null)
        {
            ReadyGameCDNotifyEvent(_notify);
        }
    }
    #endregion

    public static void OnRobJobNotify(RobJobNotify _answer)
    {
        QiangShenFenUI.JobNotify(_answer);
    }

    #region 请求实物领取
    ///<summary>
    ///请求实物领取
    ///</summary>
    public static void RequestApplyGetItem(int _id, string _name, string _mobile, string _QQ)
    {
        // Packs the claim details for pack _id into the request.
        ApplyGetItemRequest _request = new ApplyGetItemRequest();
        _request.packId = _id;
        _request.name = _name;
        _request.telNo = _mobile;
        _request.address = _QQ;
        networkLayer.Send<ApplyGetItemRequest>(CommandID.APPLY_GET_ITEM_REQUEST, _request);
    }
    /// <summary>
    /// Success, missing item, already applied and late application show prompts; ERROR_ADDRESS and
    /// unknown codes show nothing.
    /// </summary>
    static void OnApplyGetItemAnswer(ApplyGetItemAnswer obj)
    {
        switch (obj.error)
        {
            case ApplyGetItemError.APPLY_SUCCESS:
                MessageBox.Prompt(L10N.Localize("使用成功"), 3);
                break;
            case ApplyGetItemError.NO_ITEM:
                MessageBox.Prompt(L10N.Localize("没有该道具"), 3);
                break;
            case ApplyGetItemError.APPLY_TIMES:
                MessageBox.Prompt(L10N.Localize("已经提交申请"), 3);
                break;
            case ApplyGetItemError.DELAY_APPLY:
                MessageBox.Prompt(L10N.Localize("过期提交申请"), 3);
                break;
            case ApplyGetItemError.ERROR_ADDRESS:
                break;
        }
    }
    #endregion
    #region 请求联机游戏

    /// <summary>
    /// State 0 builds the team from the answer's id, seats and players, sets PlayerMode and
    /// notifies listeners. Other states also rebuild DataPool.Instance.team from the answer and
    /// show a prompt for states 1 and 2, but raise no event.
    /// </summary>
    public static void OnJoinTeamAnswer(JoinTeamAnswer answer)
    {
        if (answer.state == 0)
        {
            DataPool.Instance.team = new Team(answer.teamId, answer.sits, answer.players);

            DataPool.Instance.PlayerMode = answer.teamType;

            if (JoinTeamAnswerAction != null)
                JoinTeamAnswerAction(answer);
        }
        else
        {
            DataPool.Instance.team = new Team(answer.teamId, answer.sits, answer.players);
            switch (answer.state)
            {
                case 1:
                    MessageBox.Prompt(L10N.Localize("房间不存在"), 3);
                    break;
                case 2:
                    MessageBox.Prompt(L10N.Localize("房间已满员"), 3);
                    break;
            }
        }
    }
    /// <summary>
    /// Requires DataPool.Instance.team to exist; the new player is placed at the given seat before
    /// listeners are told.
    /// </summary>
    public static void OnJoinTeamNotify(JoinTeamNotify notify)
    {
        MessageBox.Prompt(string.Format(L10N.Localize("{0}加入房间"), notify.player.name), 3);
        DataPool.Instance.team.PersonJoinTeam(notify.sits, notify.player);
        if (JoinTeamNotifyAction != null)
            JoinTeamNotifyAction(notify.player);
    }
    #endregion
    #region 退出组队
    /// <summary>
    /// Sends an empty exit request; the reply goes to ExitTeamAnswerAction.
    /// </summary>
    public static void RequestExitTeam()
    {
        ExitTeamRequest request = new ExitTeamRequest();
        networkLayer.Send<ExitTeamRequest>(CommandID.EXIT_TEAM_REQUEST, request);
    }
    /// <summary>
    /// The leaver is looked up before PersonExitTeam runs, so the lookup sees the team as it was
    /// before the seat was vacated. Without a match the seat is still vacated, but no prompt or
    /// event follows.
    /// </summary>
    static void OnExitTeamNotify(ExitTeamNotify notify)
    {
        var exiter = DataPool.Instance.team.teamList.Find(it =>
        {
            return it.uid == notify.uid;
        });
        DataPool.Instance.team.PersonExitTeam(notify.sits);
        if (exiter != null)
        {
            MessageBox.Prompt(string.Format(L10N.Localize("{0}退出房间"), exiter.name), 3);
            if (ExitTeamNotifyAction != null)
                ExitTeamNotifyAction(exiter);
        }
    }
    static void OnExitTeamAnswer(ExitTeamAnswer answer)
    {
        if (ExitTeamAnswerAction != null)
            ExitTeamAnswerAction(answer);
    }
    #endregion

    #region 请求快速开始游戏
    /// <summary>
    /// Asks for a quick match of the given room type for player uid; no answer handler is
    /// registered for it.
    /// </summary>
    public static void RequestQuickJoinGame(int uid, CreateTeamType type)
    {
        QuickJoinGameRequest request = new QuickJoinGameRequest();
        request.uid = uid;
        request.roomType = type;
        networkLayer.Send<QuickJoinGameRequest>(CommandID.QUICK_JOIN_GAME_REQUEST, request);
    }
    #endregion

    #region 请求排队开始游戏
    /// <summary>
    /// 请求排队开始游戏
    /// </summary>
    /// <param name="type"></param>
    public static void RequestEnterAlgorithm(CreateTeamType type)
    {
        // Joins the matchmaking queue; the server confirms with EnterAlgorithmNotify, which shows
        // the match overlay.
        EnterAlgorithmRequest request = new EnterAlgorithmRequest();
        request.roomType = type;
        networkLayer.Send<EnterAlgorithmRequest>(CommandID.ENTER_ALGORITHM_REQUEST, request);
    }
    public static void RequestExitAlgorithm()
    {
        ExitAlgorithmRequest request = new ExitAlgorithmRequest();
        networkLayer.Send<ExitAlgorithmRequest>(CommandID.EXIT_ALGORITHM_REQUEST, request);
    }
    static void OnEnterAlgorithmNotify(EnterAlgorithmNotify notify)
    {
        // The overlay's argument is true when the notice's isShowExit is 0.
        LoadingUIManager.showMatchLoading(notify.isShowExit == 0);
        if (EnterAlgorithmNotifyAction != null)
            EnterAlgorithmNotifyAction();
    }
    /// <summary>
    /// Closes the match overlay and, if a team exists, resets it to the answer's team id and seats
    /// with no player list before listeners run.
    /// </summary>
    static void OnExitAlgorithmNotify(ExitAlgorithmNotify obj)
    {
        LoadingUIManager.CloseMatchLoading();

        if (DataPool.Instance.team != null)
        {
            DataPool.Instance.team.InitTeam(obj.teamId, obj.sits, null);
        }
        if (ExitAlgorithmNotifyAction != null)
            ExitAlgorithmNotifyAction(obj);
    }
    #endregion
    #region 请求排行榜
    /// <summary>
    /// Asks for one leaderboard; the answer is cached by type.
    /// </summary>
    public static void RequestGetTop(int type)
    {
        GetTopRequest request = new GetTopRequest();
        request.type = type;
        networkLayer.Send<GetTopRequest>(CommandID.GET_TOP_REQUEST, request);
    }

    public static void OnGetTopAnswer(GetTopAnswer item)
    {
        // The list is stored under the answer's type cast to RankeType, so each leaderboard kind
        // keeps its own entry.
        DataPool.Instance.rankItems[(RankeType)item.type] = item.rankItems;
        if (getTopAnswerAction != null)
            getTopAnswerAction(item.rankItems);
    }
    #endregion
    #region 注册
    /// <summary>
    /// Success logs in at once with the credentials in DataPool and the "OFFICE" SSO type. A taken
    /// or invalid account shows an error and reopens the registration UI.
    /// </summary>
    public static void OnRegisterAnswer(RegisterAnswer _ans)
    {
        switch (_ans.registerError)
        {
            case RegisterError.SUCCESS:
                RequestLogin(DataPool.Instance.RegisterName, DataPool.Instance.RegisterPW, "OFFICE");
                break;
            case RegisterError.LOGINID:
                GameError.OnGameError(null,
                    L10N.Localize("账号已存在！"));
                PlayerRegisterUI.ShowUI();
                break;
            case RegisterError.VERIFY:
                GameError.OnGameError(null,
                    L10N.Localize("账号不合法！"));
                PlayerRegisterUI.ShowUI();
                break;
        }
    }
    #endregion

    #region 修改昵称
    /// <summary>
    /// Asks for a new nickname; the answer's name is written to the local player.
    /// </summary>
    public static void RequestChangeName(string name)
    {
        ChangeNameRequest request = new ChangeNameRequest();
        request.name = name;
        networkLayer.Send<ChangeNameRequest>(CommandID.CHANGE_NAME_REQUET, request);
    }

    static void OnChangeNameAnswer(ChangeNameAnswer answer)
    {
        if (answer.state == 0)
        {
            MessageBox.Prompt("修改名字成功", 3);
        }
        else
        {
            MessageBox.Prompt("修改名字失败", 3);
        }
        // The name from the answer is stored whether or not the state was 0.
        DataPool.Instance.localPlayer.name = answer.name;
        if (changeNameAction != null)
            changeNameAction(answer);
    }

    #endregion

    #region 修改头像
    /// <summary>
    /// SortedDictionary enumerates in ascending key order, so photos are serialized by key. Each
    /// becomes an object with index, State (as int) and URL, and the array's string is sent through
    /// the string overload.
    /// </summary>
    public static void RequestChangePictures(SortedDictionary<int, UserPhoto> photos)
    {
        var ps = photos.Select(item => item.Value).ToList();

        JSONArray jsonArray = new JSONArray();

        foreach (var p in ps)
        {
            JSONClass jsonClass = new JSONClass();

            jsonClass["index"].AsInt = p.index;
            jsonClass["State"].AsInt = (int)p.State;
            jsonClass["URL"] = p.URL;
            jsonArray.Add(jsonClass);

        }
        RequestChangePictures(jsonArray.ToString());


    }

    /// <summary>
    /// Sends the album as a JSON string; the answer reports one success or failure for the whole
    /// album.
    /// </summary>
    public static void RequestChangePictures(string picture)
    {
        Debug.LogError(picture);
        ChangePicturesRequest request = new ChangePicturesRequest();
        request.picture = picture;
        networkLayer.Send<ChangePicturesRequest>(CommandID.CHANGE_PICTURES_REQUET, request);
    }
    /// <summary>
    /// Shows success for state 0 and failure otherwise, then forwards the answer to
    /// ChangePicturesAnswerAction.
    /// </summary>
    public static void OnChangePicturesAnswer(ChangePicturesAnswer answer)
    {
        if (answer.state == 0)
        {
            MessageBox.Prompt(L10N.Localize("相册修改成功"), 3);
        }
        else
        {
            MessageBox.Prompt(L10N.Localize("相册修改失败"), 3);
        }
        if (ChangePicturesAnswerAction != null)
            ChangePicturesAnswerAction(answer);
    }
    #endregion
}
