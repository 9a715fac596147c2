/*
 * Drives the room screen of a seat-based werewolf game. Server notifications from GameBackend
 * become changes to seat boxes, labels, buttons, the voice channel and audio, and the player's
 * clicks go back as requests. Awake caches child transforms and OnAddListener hooks the buttons
 * and the room-info answer. Only after that answer does InitData build the seat boxes, and only
 * then does InitProtocol subscribe the game events. uidAndSeatNumDic and playerClickButtonList
 * turn a uid into its seat box; currentOperProcess and OnButtonClickEvent hold what an avatar
 * click means in the current phase, and mDayornight drives day/night transitions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using uTools;
using CALVADOR;
using protocol.v2;

public class RoomUI : UIBase
{
    private Transform Comp_gridRight;
    private Transform Comp_gridLeft;
    private Transform itemPrefabRight;
    private Transform itemPrefabLeft;
    private Transform Tex_MasterNum;
    private Transform Btn_setting;
    private Transform Comp_daytime;
    private Transform Comp_nightTime;

    private Transform Comp_dayNum;

    private Transform Comp_waitingbuttonUI;
    private Transform Btn_ready;
    private Transform Btn_pressAndSpeak;
    private Transform Btn_leave;
    private Transform Btn_cancelReady;
    public Transform Ima_Speak;
    private Transform Text_jiaose;
    private Transform Lbl_chatTips;


    /// <summary>
    /// Static so a separate identity-grab screen can be reached from here; the ShowJob phase calls
    /// its OnClose.
    /// </summary>
    static public QiangShenFenUI mRobJob;

    private Transform Ima_gameCourse;

    /// <summary>
    /// Seat boxes keyed by seat number, starting at 1. CreatePlayerUI fills it with exactly
    /// roomType entries, so seat 0 is never a key.
    /// </summary>
    public Dictionary<int, PlayerClickButton> playerClickButtonList = new Dictionary<int, PlayerClickButton>();
    /// <summary>
    /// True from the StartGame phase, or from InitData when the room already has a nonzero process,
    /// until ShowOutGameUI. Exit notices and voice-channel handling depend on it.
    /// </summary>
    public bool mInGame = false;

    /// <summary>
    /// Maps uid to seat number, rebuilt from the sit map. Each sit-map value holds the seat times
    /// ten plus a ready digit, so a value of 71 becomes seat 7 here.
    /// </summary>
    public Dictionary<int, int> uidAndSeatNumDic = new Dictionary<int, int>();
    /// <summary>
    /// Profiles of every uid seen in this room, including the local player, which InitData adds.
    /// Entries are added but never removed, so a player who left can still be looked up by uid.
    /// </summary>
    public Dictionary<int, RemotePlayerInfo> remotePlayerInfoList = new Dictionary<int, RemotePlayerInfo>();
    /// <summary>
    /// -1 until the first SetDayOrNight call, so that call always runs a day or night transition.
    /// After that, 0 is day and 1 is night.
    /// </summary>
    public int mDayornight = -1;
    /// <summary>
    /// Set to 1 when the local sheriff must hand over the badge after dying. The cancel button then
    /// sends a handover to uid 0 before it resets this to 0.
    /// </summary>
    private int mDieType = 0;
    /// <summary>
    /// Picks the first-time or the repeat election sound in the JingXuanJingZhang phase, and is
    /// cleared after the first one plays.
    /// </summary>
    public bool isFirstJingXuanJingZhang = true;

    /// <summary>
    /// Seat numbers of players who stood in the last stand notice, sorted for display. A vote
    /// result clears it.
    /// </summary>
    public List<int> mShangJingNumbers = new List<int>();


    private Transform Comp_chat;
    private Transform Comp_inTheGameButton;
    private Transform Btn_recognizeWerewolf;
    private Transform Btn_Campaign;
    private Transform Btn_GiveUpElection;
    private Transform Btn_tuiShui;
    private Transform Btn_Abstained;
    private Transform Btn_EndSpeak;

    public bool IsSelfShangJing
    {
        get
        {
            // Reads the local seat's badge state, so it follows the SetPoliceImage calls made by
            // stand and withdraw notices. A local player without a seat has not stood.
            PlayerClickButton button = GetPlayerInfoBox(DataPool.Instance.LocalUID);
            return null != button && button.policeType == PlayerClickButton.PolicType.ShangJing;
        }
    }
    private Transform SettingUI;


    public AtlasCollection atlasCollection;

    private bool isUiInit = false;

    private Transform Btn_Invite;
    private Transform Btn_Share;
    private Transform InviteAndShare;

    public bool isNoTime = false;
    public RoomInfo mRoomInfo;
    bool isReady = false;
    bool isSit = false;

    private ChatSendUI chatSendUI;

    /// <summary>
    /// The action for an avatar click in the current phase, called with the clicked uid.
    /// OnExecGameNotifyEvent clears it at the start of every phase, and a phase that needs a target
    /// installs a new one. Abstaining sets it to null, so later clicks send nothing.
    /// </summary>
    public Action<int> OnButtonClickEvent;
    public Job myJob;
    public bool IsSelfDied = false;
    public bool speaking = false;
    /// <summary>
    /// Uid of the player whose timed turn is running, or 0. A change of process time reuses it to
    /// redraw the speech prompt.
    /// </summary>
    public int currentSpeakUid = 0;

    /// <summary>
    /// Phase from the last ExecGameNotify. The cancel button reads it to decide whether it means
    /// skip a skill, skip the poison or cancel ready.
    /// </summary>
    public OperProcessType currentOperProcess;

    /// <summary>
    /// The running countdown coroutine, kept so SetCountDownTime and StopLabelCountdown can stop it
    /// before starting or clearing another one.
    /// </summary>
    private IEnumerator execIEnumerator = null;

    void Awake()
    {
        // ExtraTimer is looked up first and hidden; it only shows during the local player's own
        // timed turn.
        ExtraTimer = transform.Find("ExtraTimer");
        mExtraTimer = ExtraTimer.GetOrAdd<RoomUIExtraTimer>();
        ExtraTimer.SetActive(false);

        Comp_gridRight = transform.Find("listView/Comp_gridRight");
        itemPrefabRight = transform.Find("Comp_itemRight");

        Comp_gridLeft = transform.Find("listView/Comp_gridLeft");
        itemPrefabLeft = transform.Find("Comp_itemLeft");

        Tex_MasterNum = transform.Find("Comp_topUI/MasterNumText");

        Comp_daytime = transform.Find("Comp_backgroundUi/Comp_daytime");
        Comp_nightTime = transform.Find("Comp_backgroundUi/Comp_nightTime");

        Comp_dayNum = transform.Find("Comp_topUI/Comp_dayNum");
        Comp_waitingbuttonUI = transform.Find("Comp_waitingbuttonUI");
        Btn_ready = transform.Find("Comp_waitingbuttonUI/Btn_ready");
        Btn_pressAndSpeak = transform.Find("Comp_waitingbuttonUI/Btn_pressAndSpeak");

        Btn_leave = transform.Find("Comp_waitingbuttonUI/Btn_leave");
        Btn_cancelReady = transform.Find("Comp_waitingbuttonUI/Btn_cancelReady");
        Btn_Share = transform.Find("InviteAndShare/Btn_Share");
        Btn_Invite = transform.Find("InviteAndShare/Btn_Invite");
        Ima_Speak = transform.Find("Ima_Speak");
        InviteAndShare = transform.Find("InviteAndShare");

        Comp_inTheGameButton = transform.Find("Comp_inTheGameButton");
        Btn_recognizeWerewolf = transform.Find("Comp_inTheGameButton/Btn_recognizeWerewolf");
        Btn_Campaign = transform.Find("Comp_inTheGameButton/Btn_Campaign");
        // These three buttons are registered with a phase list and two predicates. The second
        // predicate reads IsSelfDied, and for the water button IsSelfShangJing, each time it runs,
        // so they track the live state.
        OperationTip.AddOperationButton(Btn_Campaign, null, new List<OperProcessType>() { OperProcessType.JingXuanJingZhang }, () => true, () => !IsSelfDied);

        Btn_GiveUpElection = transform.Find("Comp_inTheGameButton/Btn_GiveUpElection");
        OperationTip.AddOperationButton(Btn_GiveUpElection, null, new List<OperProcessType>() { OperProcessType.JingXuanJingZhang }, () => true, () => !IsSelfDied);

        Btn_tuiShui = transform.Find("Comp_inTheGameButton/Btn_tuiShui");
        OperationTip.AddOperationButton(Btn_tuiShui, null, new List<OperProcessType>() { OperProcessType.JingZhangFaYan, OperProcessType.JingZhangPkFaYan }, () => true, () => IsSelfShangJing && !IsSelfDied);

        Btn_Abstained = transform.Find("Comp_inTheGameButton/Btn_Abstained");

        Text_jiaose = transform.Find("Text_jiaose");
        Btn_EndSpeak = transform.Find("Comp_inTheGameButton/Btn_EndSpeak");
        // End-speak stays hidden until a speak notice names the local player.
        Btn_EndSpeak.SetActive(false);
        Lbl_chatTips = transform.Find("Lbl_chatTips");

        Comp_chat = transform.Find("Comp_chat");
        chatSendUI = Comp_chat.GetOrAdd<ChatSendUI>();
        chatSendUI.SetData(this);

        atlasCollection = transform.GetOrAdd<AtlasCollection>();

        Btn_setting = transform.Find("Setting");

        SettingUI = transform.Find("SettingUI");
        // The settings panel starts hidden and opens from the settings button.
        SettingUI.SetActive(false);
        transform.Find("MessageHistory").GetOrAdd<MessageHistory>();

        // The current game mode is expected to be a RoomMode. Its seq names the voice channel, and
        // baiChiUid and isSelfShowBaiChi take part in voting.
        mode = GameMode.currentMode as RoomMode;
        isNoTime = false;

        Ima_gameCourse = transform.Find("Ima_gameCourse");

        mInGame = false;
        mDieType = 0;
        mRoomMasterID = 0;

        // Runs once per screen load, so the used-item prompts show on entering a room.
        StateQuery();
    }

    /// <summary>
    /// Walks the items the bag data marks as used and shows a prompt for each one whose configured
    /// type matches one of two card names. Other item types show nothing.
    /// </summary>
    void StateQuery()
    {
        foreach (var item in BagDataManager.Instance.usedItem)
        {
            Prop_data data = BagDataManager.Instance.findConfigItemById(item.Key);
            if (data.type.Equals("双倍经验卡"))
            {
                MessageBox.Prompt("<size=35>EXP*2</size>");
            }
            if (data.type.Equals("经验保护卡"))
            {
                MessageBox.Prompt("<size=35>保分</size>", 5);
            }
        }
    }
    /// <summary>
    /// Called by Unity when the app goes to or leaves the background.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        // On pause in a game, non-werewolves leave the voice channel. Werewolves keep it, which
        // matches the night rule in SetDayOrNight, where werewolves stay in the channel.
        if (pause)
        {
            if (mInGame)
            {
                mOutRoom = true;
                if (myJob != Job.WEREWOLF)
                {
                    AMGVoice.GetInstance().AMGLeaveChannel();
                }

            }
            Debug.Log("QQ pause");
        }
        else
        {
            // On resume in a game, non-werewolves rejoin only by day (mDayornight 0), since at
            // night they are meant to be out of the channel. Out of a game, the player always
            // rejoins.
            if (mInGame)
            {
                if (mDayornight == 0)
                {
                    if (myJob != Job.WEREWOLF)
                    {

                        AMGVoice.GetInstance().AMGJoinChannel(mode.seq);
                    }

                }
            }
            else
            {
                AMGVoice.GetInstance().AMGJoinChannel(mode.seq);
            }


            Debug.Log("QQ back");
            mOutRoom = false;
        }
    }
    /// <summary>
    /// Asks the server for room info. The answer arrives through OnGetRoomInfoAnswerEvent and runs
    /// InitData. The switch sets the role summary, the seat-grid spacing and the GamePattern text
    /// that InitData puts in the welcome message.
    /// </summary>
    protected override void InitUI()
    {
        GameAudioPlayer.PauseBackgroundMusic();
        GameBackend.GetRoomInfoRequest();
        switch (DataPool.Instance.PlayerMode)
        {
            case CreateTeamType.Six:
                Text_jiaose.SetText("6人屠城,狼X2,民X2,预言家,猎人");
                OnTouXianglistView(40, 40);
                GamePattern = "6人局为屠城模式\n没有警长，自由插麦";
                break;
            case CreateTeamType.Nine:
                Text_jiaose.SetText("9人屠城,狼X3,民X3,预言家,女巫,猎人");
                GamePattern = "9人局为屠城模式\n没有警长，自由插麦\n女巫首夜可自救";
                OnTouXianglistView(40, 33);
                break;
            case CreateTeamType.Twelve:
                Text_jiaose.SetText("12人屠边,狼X4,民X4,预言家,女巫,猎人,白痴");
                GamePattern = "12人局为屠边模式\n有竞选警长环节\n不能插麦，女巫首夜可自救";
                // The twelve-player mode keeps the grid's existing spacing, since
                // OnTouXianglistView is not called.
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// Sets the vertical gap of each side's seat grid (left and right take separate values) and
    /// keeps a fixed horizontal gap of 26.
    /// </summary>
    private void OnTouXianglistView(float _leftSpacing, float _rightSpacing)
    {
        Comp_gridLeft.GetOrAdd<UnityEngine.UI.GridLayoutGroup>().spacing = new Vector2(26, _leftSpacing);
        Comp_gridRight.GetOrAdd<UnityEngine.UI.GridLayoutGroup>().spacing = new Vector2(26, _rightSpacing);
    }

    /// <summary>
    /// Hooks the button handlers and the room-info answer. Game events are not subscribed yet:
    /// InitProtocol returns at once here because isUiInit is still false.
    /// </summary>
    protected override void OnAddListener()
    {
        ExtraTimer.GetOrAdd<uEventListener>().PointerClicked += OnUsingTimeCardClick;
        Btn_ready.GetOrAdd<uEventListener>().PointerClicked += OnBtn_readyClick;
        Btn_pressAndSpeak.GetOrAdd<uEventListener>().PointerDown += OnBtn_pressAndSpeakPointDown;
        Btn_pressAndSpeak.GetOrAdd<uEventListener>().PointerUp += OnBtn_pressAndSpeakPointUp;
        Btn_leave.GetOrAdd<uEventListener>().PointerClicked += OnBtn_leaveClick;
        Btn_cancelReady.GetOrAdd<uEventListener>().PointerClicked += OnBtn_cancelClick;
        Btn_Invite.GetOrAdd<Button>().onClick.AddListener(OnInvite);
        Btn_Share.GetOrAdd<Button>().onClick.AddListener(OnShare);

        Btn_recognizeWerewolf.GetOrAdd<uEventListener>().PointerClicked += OnBtn_recognizeWerewolf;
        Btn_Campaign.GetOrAdd<uEventListener>().PointerClicked += OnBtn_CampaignClick;
        Btn_GiveUpElection.GetOrAdd<uEventListener>().PointerClicked += OnBtn_GiveUpElectionClick;
        Btn_tuiShui.GetOrAdd<uEventListener>().PointerClicked += OnBtn_tuiShuiClick;
        Btn_Abstained.GetOrAdd<uEventListener>().PointerClicked += OnBtn_AbstainedClick;
        Btn_EndSpeak.GetOrAdd<uEventListener>().PointerClicked += OnBtn_EndSpeakClick;
        Ima_gameCourse.GetOrAdd<uEventListener>().PointerClicked += OnIma_gameCourse;
        Btn_setting.GetOrAdd<uEventListener>().PointerClicked += OnBtn_settingClick;

        GameBackend.getRoomInfoAnswerEvent += OnGetRoomInfoAnswerEvent;
        GameBackend.ExitAlgorithmNotifyAction += OnExitAlgorithmNotify;
        GameBackend.EnterAlgorithmNotifyAction += OnEnterAlgorithmNotify;
        // When the settings panel changes the hide-identity option, UpdateMyIdentity reapplies it
        // to every seat box.
        SettingUI.GetOrAdd<SettingUI>().HideIdentityAction = UpdateMyIdentity;

        InitProtocol();
    }

    private void OnJinMai()
    {
    }

    void OnShare()
    {
        // Captures the screen and hands the saved path and bytes to the share call once the
        // capture is done.
        ScreenCapturing.StartGetCapture((string pathName, byte[] data) =>
        {
            ShareManager.ShareImageSelfChoes(SharePlatformType.Wechat, L10N.Localize("我的战绩"), L10N.Localize("来一玩王者狼人杀"), pathName, data);
        }
        );

    }
    private void OnInvite()
    {
        FriendUI.ShowInvitationUI();
    }
    private void OnIma_gameCourse(PointerEventData obj)
    {
        NoviceGuideUI.ShowUI();
    }
    private void OnEnterAlgorithmNotify()
    {
    }

    private void OnExitAlgorithmNotify(ExitAlgorithmNotify obj)
    {
    }

    /// <summary>
    /// Push-to-talk: pressing tells the server that free speech started, then asks for the
    /// microphone. speaking turns true only if the mic-up callback reports success, so a failed
    /// mic-up never leads to a mic-down later.
    /// </summary>
    private void OnBtn_pressAndSpeakPointDown(PointerEventData obj)
    {
        Ima_Speak.SetActive(true);
        GameBackend.PlayerExecRequest(PlayerExecType.FreeSpeechStart, 0);
        isNeedMicUp = true;
        AMGVoice.GetInstance().AMGMicUp(
            delegate (bool micUp)
            {
                if (micUp)
                {
                    speaking = true;

                }
            }
                );

    }
    /// <summary>
    /// Releasing ends free speech on the server. The microphone is lowered only if mic-up had
    /// succeeded.
    /// </summary>
    private void OnBtn_pressAndSpeakPointUp(PointerEventData obj)
    {
        Ima_Speak.SetActive(false);
        isNeedMicUp = false;
        GameBackend.PlayerExecRequest(PlayerExecType.FreeSpeechEnd, 0);
        if (speaking)
        {
            AMGVoice.GetInstance().AMGMicDown();
            speaking = false;
        }
    }
    private void OnBtn_leaveClick(PointerEventData obj)
    {
        AMGVoice.GetInstance().AMGLeaveChannel();
        GameBackend.RequestExitRoom();

    }
    /// <summary>
    /// Subscribes the game events. It does nothing until isUiInit is set, which happens only after
    /// the room-info answer has filled mRoomInfo and the seat boxes, because these handlers read
    /// both.
    /// </summary>
    void InitProtocol()
    {
        if (!isUiInit)
        {
            return;
        }
        GameBackend.changeReadyNotifyEvent += OnChangeReadyNotify;
        GameBackend.readyFinishNotifyEvent += OnReadyFinishNotify;
        GameBackend.beginGameNotifyEvent += OnBeginGameNotifyEvent;
        GameBackend.execGameNotifyEvent += OnExecGameNotifyEvent;
        GameBackend.playerExecAnswerEvent += OnPlayerExecAnswerEvent;
        GameBackend.playerExecNotifyEvent += OnPlayerExecNotifyEvent;
        GameBackend.VoteNotifyEvent += OnVoteNotify;
        GameBackend.JobDataNotifyEvent += OnJobDataNotifyEvent;
        GameBackend.StandNotifyEvent += OnStandNotifyEvent;
        GameBackend.enterRoomNotifyEvent += OnEnterRoomNotifyEvent;
        GameBackend.exitRoomNotifyEvent += OnExitRoomNotifyEvent;
        GameBackend.playerEndSpeakNotifyEvent += OnPlayerEndSpeakNotifyEvent;
        GameBackend.playerSpeakNotifyEvent += OnPlayerSpeakNotifyEvent;
        GameBackend.changeProcessTimeNofifyEvent += OnChangeProcessTimeNofifyEvent;
        GameBackend.ReadyGameCDNotifyEvent += OnReadyGameCDNotifyEvent;
        GameBackend.endGameNotifyEvent += OnEndGameNotifyEvent;
    }
    /// <summary>
    /// Unhooks buttons and the room-info answer every time. The game events are unhooked only if
    /// they were subscribed, under the same isUiInit flag. The vote and night audio objects are
    /// then destroyed.
    /// </summary>
    protected override void OnRemoveListener()
    {
        ExtraTimer.GetOrAdd<uEventListener>().PointerClicked -= OnUsingTimeCardClick;
        Btn_ready.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_readyClick;
        Btn_pressAndSpeak.GetOrAdd<uEventListener>().PointerDown -= OnBtn_pressAndSpeakPointDown;
        Btn_pressAndSpeak.GetOrAdd<uEventListener>().PointerUp -= OnBtn_pressAndSpeakPointUp;
        Btn_leave.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_leaveClick;
        Btn_cancelReady.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_cancelClick;
        Ima_gameCourse.GetOrAdd<uEventListener>().PointerClicked -= OnIma_gameCourse;
        Btn_recognizeWerewolf.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_recognizeWerewolf;
        Btn_Campaign.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_CampaignClick;
        Btn_GiveUpElection.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_GiveUpElectionClick;
        Btn_tuiShui.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_tuiShuiClick;
        Btn_Abstained.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_AbstainedClick;
        Btn_EndSpeak.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_EndSpeakClick;
        Btn_setting.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_settingClick;
        GameBackend.getRoomInfoAnswerEvent -= OnGetRoomInfoAnswerEvent;
        GameBackend.ExitAlgorithmNotifyAction -= OnExitAlgorithmNotify;
        GameBackend.EnterAlgorithmNotifyAction -= OnEnterAlgorithmNotify;

        if (!isUiInit)
        {
            return;
        }
        GameBackend.changeReadyNotifyEvent -= OnChangeReadyNotify;
        GameBackend.readyFinishNotifyEvent -= OnReadyFinishNotify;
        GameBackend.beginGameNotifyEvent -= OnBeginGameNotifyEvent;
        GameBackend.execGameNotifyEvent -= OnExecGameNotifyEvent;
        GameBackend.playerExecAnswerEvent -= OnPlayerExecAnswerEvent;
        GameBackend.playerExecNotifyEvent -= OnPlayerExecNotifyEvent;
        GameBackend.playerSpeakNotifyEvent -= OnPlayerSpeakNotifyEvent;
        GameBackend.VoteNotifyEvent -= OnVoteNotify;
        GameBackend.JobDataNotifyEvent -= OnJobDataNotifyEvent;
        GameBackend.StandNotifyEvent -= OnStandNotifyEvent;
        GameBackend.enterRoomNotifyEvent -= OnEnterRoomNotifyEvent;
        GameBackend.exitRoomNotifyEvent -= OnExitRoomNotifyEvent;
        GameBackend.playerEndSpeakNotifyEvent -= OnPlayerEndSpeakNotifyEvent;
        GameBackend.changeProcessTimeNofifyEvent -= OnChangeProcessTimeNofifyEvent;
        GameBackend.ReadyGameCDNotifyEvent -= OnReadyGameCDNotifyEvent;
        GameBackend.endGameNotifyEvent -= OnEndGameNotifyEvent;
        CleanAllRoomAudio();
    }

    private void CleanAllRoomAudio()
    {
        CleanNightAudio();
        if (touPiao != null) Destroy(touPiao);
    }

    /// <summary>
    /// A change of turn time redraws the countdown and the speech prompt for the player who is
    /// already speaking.
    /// </summary>
    private void OnChangeProcessTimeNofifyEvent(ChangeProcessTimeNofify obj)
    {
        SpeakFormat(currentSpeakUid, obj.type, obj.countdown);
    }

    void ResetPlayerButton()
    {
        foreach (var item in playerClickButtonList)
        {
            item.Value.ResetUI();
        }
    }

    /// <summary>
    /// Puts the room back in its waiting state after a game: waiting buttons come back, the phase,
    /// job, death and speaking flags reset, mRoomInfo.gameInfo is set to null, and boxes of players
    /// who went offline during the game are cleared.
    /// </summary>
    public void ShowOutGameUI()
    {
        SetContentLabel(string.Empty);
        SetTitleLabel(L10N.Localize("讨论区"));
        ResetPlayerButton();
        Comp_waitingbuttonUI.SetActive(true);
        Btn_cancelReady.SetActive(false);
        SetReadyBtn(true);
        Btn_leave.SetActive(true);
        Btn_pressAndSpeak.SetActive(true);
        Comp_inTheGameButton.SetActive(false);
        ExtraTimer.SetActive(false);
        // mRoomInfo.gameInfo is checked for null by IntheGame, so setting it to null keeps stale
        // game data from being replayed.
        mRoomInfo.gameInfo = null;
        myJob = Job.None;
        IsSelfDied = false;
        speaking = false;
        mDayornight = 0;
        StopLabelCountdown();
        currentOperProcess = OperProcessType.None;
        mInGame = false;
        mRoomInfo.baseInfo.process = 0;
        mode.baiChiUid = 0;
        DataPool.Instance.ResetData();
        CleanLevelPlayer();
    }

    /// <summary>
    /// Shows a 5 second countdown and waits for it, then posts the winner message (win 0 chooses
    /// the first text, anything else the second) and opens the settlement screen.
    /// </summary>
    private IEnumerator ShowResult(EndGameNotify obj)
    {
        SetCountDownTime(5);
        yield return new WaitForSeconds(5f);
        string win = null;
        if (obj.win == 0)
        {
            win = "恭喜好人获得胜利";
        }
        else
        {
            win = "恭喜狼人获得胜利";
        }
        AddMessage(win);
        SettlementUI.ShowUI(this, obj);
    }

    /// <summary>
    /// Hiding needs only the active flag. Showing also sets the caption: the room master sees one
    /// label and other players another, since the master's press starts the game.
    /// </summary>
    void SetReadyBtn(bool _show)
    {
        Btn_ready.SetActive(_show);
        if (_show)
        {
            if (IsMyRoomMaster())
            {
                Btn_ready.Find("Text").SetText("开始");
            }
            else
            {
                Btn_ready.Find("Text").SetText("准备");
            }
        }
    }



    /// <summary>
    /// A start countdown shows a prompt with the server's maximum seconds. A cancel clears both the
    /// prompt and the countdown number.
    /// </summary>
    private void OnReadyGameCDNotifyEvent(StartGameCdNotify obj)
    {
        if (obj.cdType == StartGameCdType.Start)
        {
            SetContentLabel(L10N.Localize("房主请在20秒内开始游戏！"));
            SetCountDownTime(obj.maxCdSecond);
        }
        else if (obj.cdType == StartGameCdType.Cancel)
        {
            SetContentLabel(L10N.Localize(string.Empty));
            SetCountDownTime(0);
        }
    }

    private void OnEndGameNotifyEvent(EndGameNotify obj)
    {
        SetContentLabel(string.Empty);
        StartCoroutine(ShowResult(obj));
        // When isIosCheck is set, invite and share stay hidden after the result as well.
        if (DataPool.Instance.isIosCheck)
        {
            InviteAndShare.SetActive(false);
        }

        else
        {
            InviteAndShare.SetActive(true);
        }
    }


    /// <summary>
    /// Clears only boxes whose player is offline, so players who left mid-game lose their seat once
    /// the game is over.
    /// </summary>
    void CleanLevelPlayer()
    {
        foreach (var item in playerClickButtonList)
        {
            if (!item.Value.GetOnline())
            {
                item.Value.CleanPlayerInfo();
            }
        }
    }


    /// <summary>
    /// The room info must be applied before isUiInit is set and InitProtocol runs, because the game
    /// handlers look up seat boxes that InitData creates.
    /// </summary>
    private void OnGetRoomInfoAnswerEvent(GetRoomInfoAnswer obj)
    {
        InitData(obj.room);

        isUiInit = true;
        InitProtocol();
    }

    private void OnPlayerEndSpeakNotifyEvent(PlayerEndSpeakNotify obj)
    {
        EndSpeak(obj.uid);
        if (obj.uid == DataPool.Instance.LocalUID)
        {
            Btn_pressAndSpeak.SetActive(false);
        }

    }
    /// <summary>
    /// Lowers the microphone and clears the speaking mark on every seat box and the local speak
    /// icon, so a new turn or phase starts with nobody speaking.
    /// </summary>
    void EndAllSpeak()
    {
        AMGVoice.GetInstance().AMGMicDown();
        foreach (var item in playerClickButtonList)
        {
            item.Value.BeginSpeak(false);
        }
        Ima_Speak.SetActive(false);
    }

    /// <summary>
    /// Ends one player's turn. For the local player it also drops the mic and hides the speak,
    /// extra-time and end-speak controls. The countdown and currentSpeakUid are always cleared.
    /// </summary>
    void EndSpeak(int uid)
    {
        var _playerBox = FindPlayerBox(uid);
        _playerBox.OnEndSpeak();

        if (DataPool.Instance.IsSelf(uid))
        {
            speaking = false;
            Ima_Speak.SetActive(false);
            AMGVoice.GetInstance().AMGMicDown();
            chatSendUI.ShowSpeakButton(false);
            ExtraTimer.SetActive(false);
            Btn_EndSpeak.SetActive(false);
        }
        StopLabelCountdown();
        currentSpeakUid = 0;

        PlayerClickButton button = GetPlayerInfoBox(uid);
        if (null != button)
        {
            button.BeginSpeak(false);
        }
    }

    public bool IsMyRoomMaster()
    {
        if (DataPool.Instance.LocalUID == mRoomMasterID)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles only uids already known to the room. In a game the leaver keeps the seat and is
    /// marked offline; outside one the seat is emptied. The server's masterPid then replaces the
    /// room master, and if the local player becomes master while waiting, the start button appears.
    /// </summary>
    private void OnExitRoomNotifyEvent(ExitRoomNotify obj)
    {
        if (remotePlayerInfoList.ContainsKey(obj.roleId))
        {
            if (uidAndSeatNumDic.ContainsKey(obj.roleId))
            {
                AddMessage(string.Format(L10N.Localize("{0}号玩家离开房间"), uidAndSeatNumDic[obj.roleId]));
            }
            PlayerClickButton button = GetPlayerInfoBox(obj.roleId);
            if (null != button)
            {
                if (mInGame)
                {
                    button.SetOnline(false);
                }
                else
                {
                    button.CleanPlayerInfo();
                }
            }

            if (mRoomMasterID != 0)
            {
                ClearRoomMaster(mRoomMasterID);
            }
            mRoomMasterID = obj.masterPid;
            SetRoomMaster(mRoomMasterID);

            if (DataPool.Instance.LocalUID == mRoomMasterID)
            {
                if (!mInGame)
                {
                    Btn_cancelReady.SetActive(false);
                    SetReadyBtn(true);
                }

            }
        }



    }

    /// <summary>
    /// The sit map is replaced wholesale by the server's copy and the uid-to-seat map is rebuilt
    /// from it. Boxes are refreshed only when the newcomer has a seat, and the message shows only
    /// for a seated uid.
    /// </summary>
    private void OnEnterRoomNotifyEvent(EnterRoomNotify obj)
    {
        if (!remotePlayerInfoList.ContainsKey(obj.role.uid))
        {
            remotePlayerInfoList.Add(obj.role.uid, obj.role);
        }

        mRoomInfo.sitMap.Clear();
        mRoomInfo.sitMap.AddRange(obj.sitMap);
        SetUidAndSeatNumDic(mRoomInfo.sitMap);

        if (obj.sitMap.Exists(info => info.key == obj.role.uid))
        {
            SetPlayerInfo();

        }

        PlayerClickButton button = GetPlayerInfoBox(obj.role.uid);

        if (null != button)
        {
            button.SetOnline(true);
        }
        if (this.uidAndSeatNumDic.ContainsKey(obj.role.uid))
        {
            AddMessage(string.Format(L10N.Localize("{0}号玩家进入房间"), uidAndSeatNumDic[obj.role.uid]));
        }

    }

    /// <summary>
    /// Each entry maps a uid to value / 10. Seat 7 shown as ready arrives as 71 and is stored as 7.
    /// If a uid appears twice, the first entry wins.
    /// </summary>
    void SetUidAndSeatNumDic(List<IntIntME> sitMap)
    {
        uidAndSeatNumDic.Clear();
        for (int i = 0; i < sitMap.Count; i++)
        {
            if (!uidAndSeatNumDic.ContainsKey(sitMap[i].key))
            {
                uidAndSeatNumDic.Add(sitMap[i].key, sitMap[i].value / 10);
            }
        }
    }
    /// <summary>
    /// A stand value of 0 means the player stands for sheriff; any other value means they withdrew.
    /// Stand seats are sorted and joined with "、". Seats 7 and 3 give "3、7", because the trailing
    /// separator is cut off. An empty list shows the no-candidate prompt instead.
    /// </summary>
    private void OnStandNotifyEvent(StandNotify obj)
    {
        Btn_GiveUpElection.SetActive(false);
        Btn_Campaign.SetActive(false);
        List<int> list = new List<int>();
        mShangJingNumbers.Clear();
        for (int i = 0; i < obj.standList.Count; i++)
        {
            int num = obj.standList[i].value == 0 ? PlayerClickButton.PolicType.ShangJing.GetHashCode() : PlayerClickButton.PolicType.TuiSHui.GetHashCode();
            if (num == PlayerClickButton.PolicType.ShangJing.GetHashCode())
            {
                mShangJingNumbers.Add(uidAndSeatNumDic[obj.standList[i].key]);
            }
            else
            {
                list.Add(uidAndSeatNumDic[obj.standList[i].key]);
            }
            PlayerClickButton button = GetPlayerInfoBox(obj.standList[i].key);
            if (null != button)
            {
                button.SetPoliceImage(num);
            }
        }
        string numbers = string.Empty;

        mShangJingNumbers.Sort();

        foreach (var item in mShangJingNumbers)
        {
            numbers += item.ToString() + "、";
        }
        numbers = numbers.Length > 0 ? numbers.Substring(0, numbers.Length - 1) : numbers;
        if (!string.IsNullOrEmpty(numbers))
        {
            string seatNumbers = string.Format(L10N.Localize("{0}号\n参与警长竞选"), numbers);
            AddMessage(seatNumbers);
            RoomMessageBoxTipUI.Prompt(seatNumbers);
        }
        else
        {
            RoomMessageBoxTipUI.Prompt(L10N.Localize("无人参与警长竞选"));
        }
    }

    /// <summary>
    /// Stores the local job, shows the job confirm screen and applies the allies list through
    /// SetJobData.
    /// </summary>
    private void OnJobDataNotifyEvent(JobDataNotify obj)
    {
        myJob = (Job)obj.job;
        StopLabelCountdown();
        AddMessage(string.Format(L10N.Localize("你的职业是<color=#F5D55F>{0}</color>"), myJob.GetDescription()));
        SetTitleLabel("确认身份");
        ConfirmJobUI.ShowUI(myJob);
        SetContentLabel(string.Empty);
        SetJobData(obj.objs);
    }

    /// <summary>
    /// Marks the local box with its own job. For a werewolf, objs holds comma-separated uids of
    /// fellow werewolves, and each seated one is marked as WEREWOLF. An empty or null list marks no
    /// one.
    /// </summary>
    void SetJobData(string objs)
    {
        GetMyPlayerClickButton().SetJob(myJob);

        if (myJob == Job.WEREWOLF && !string.IsNullOrEmpty(objs))
        {
            string[] endorserData = objs.Split(',');
            for (int i = 0; i < endorserData.Length; i++)
            {
                PlayerClickButton button = GetPlayerInfoBox(int.Parse(endorserData[i]));
                if (null != button)
                {
                    button.SetJob(Job.WEREWOLF);
                }
            }
        }
    }

    /// <summary>
    /// A vote result clears avatar selections and the stand list and stops the vote sound before
    /// the poll results appear.
    /// </summary>
    private void OnVoteNotify(VoteNotify obj)
    {
        CleanSelectState();
        PollResultsUI.ShowUI(obj.voteList, this);
        mShangJingNumbers.Clear();
        GameAudioPlayer.CloseTouPiao();
    }

    /// <summary>
    /// A new turn first silences every speaker. The speaker gets end-speak, push-to-talk and,
    /// unless isIosCheck is set, the extra-time button. For others, living players outside the
    /// twelve-player mode keep push-to-talk; twelve-player rooms hide it.
    /// </summary>
    private void OnPlayerSpeakNotifyEvent(PlayerSpeakNotify obj)
    {
        EndAllSpeak();
        if (DataPool.Instance.IsSelf(obj.uid))
        {
            Btn_EndSpeak.SetActive(true);
            SetSpeakButton(true);

            isNeedMicUp = true;
            SpeakFormat(obj.uid, obj.type, obj.countdown);
            if (DataPool.Instance.isIosCheck)
            {
                ExtraTimer.SetActive(false);
            }
            else
            {
                ExtraTimer.SetActive(true);
            }

        }
        else
        {
            SpeakFormat(obj.uid, obj.type, obj.countdown);
            Btn_EndSpeak.SetActive(false);
            if (DataPool.Instance.PlayerMode != CreateTeamType.Twelve)
            {
                if (IsSelfDied == false)
                {
                    SetSpeakButton(true);
                }
            }
        }
        currentSpeakUid = obj.uid;


        PlayerClickButton button = GetPlayerInfoBox(obj.uid);
        if (null != button)
        {
            button.BeginSpeak(false);
        }

        // Clears any sheriff up/down speaking-order marks left from the CheriffPower phase.
        ClearCheriffSelectFlag();
    }

    /// <summary>
    /// Finds a seat box by scanning the boxes' own uid. GetPlayerInfoBox gets there through
    /// uidAndSeatNumDic instead.
    /// </summary>
    PlayerClickButton FindPlayerBox(int _uid)
    {
        foreach (var item in playerClickButtonList)
        {
            if (item.Value.uid == _uid)
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Starts both the countdown and the speaking state on the speaker's box. Nothing happens if
    /// the uid has no box.
    /// </summary>
    private void OnSpeak(int _uid, int _countdown)
    {

        PlayerClickButton _playerBox = FindPlayerBox(_uid);

        if (_playerBox != null)
        {
            _playerBox.OnCountdown(_countdown);
            _playerBox.OnStartSpeak(_countdown);
        }
        else
        {
            return;
        }


    }

    /// <summary>
    /// The countdown is set and the recognize-werewolf button hidden before the seat check, so both
    /// happen even for an unseated uid. A process of 0, the waiting room, shows only the seat.
    /// During a game the speak type chooses the message. Exile PK turns and plain turns let a
    /// living werewolf use the recognize-werewolf button.
    /// </summary>
    void SpeakFormat(int uid, int type, int countdown)
    {
        SetCountDownTime(countdown);
        Btn_recognizeWerewolf.SetActive(false);

        if (!uidAndSeatNumDic.ContainsKey(uid))
        {
            return;
        }

        if (mRoomInfo.baseInfo.process == 0)
        {
            SetContentLabel(string.Format(L10N.Localize("<color=#FEB300FF>{0}号</color>"), uidAndSeatNumDic[uid].ToString()));
        }
        else
        {
            if (type == SpeakType.ShangJingPkFaYan.GetHashCode())
            {
                AddMessage(string.Format(L10N.Localize("<color=#FEB300FF>{0}号</color>玩家竞选警长PK发言"), uidAndSeatNumDic[uid].ToString()));
                SetContentLabel(string.Format(L10N.Localize("<color=#FEB300FF>{0}号</color>玩家 请进行竞选警长PK发言"), uidAndSeatNumDic[uid].ToString()));
                OnSpeak(uid, countdown);
            }
            else if (type == SpeakType.FangZhuPkFaYan.GetHashCode())
            {
                AddMessage(string.Format(L10N.Localize("<color=#FEB300FF>{0}号</color>玩家放逐PK发言"), uidAndSeatNumDic[uid].ToString()));
                SetContentLabel(string.Format(L10N.Localize("<color=#FEB300FF>{0}号</color>玩家 请进行放逐PK发言"), uidAndSeatNumDic[uid].ToString()));
                ShowRecognizeWerewolf();
                OnSpeak(uid, countdown);
            }
            else if (type == SpeakType.LiuYiYan.GetHashCode())
            {
                AddMessage(string.Format(L10N.Localize("<color=#FEB300FF>{0}号</color>玩家留遗言"), uidAndSeatNumDic[uid].ToString()));
                SetContentLabel(string.Format(L10N.Localize("<color=#FEB300FF>{0}号</color>玩家 请留遗言"), uidAndSeatNumDic[uid].ToString()));
                OnSpeak(uid, countdown);
            }
            else
            {
                SetContentLabel(string.Format(L10N.Localize("<color=#FEB300FF>{0}号</color>玩家发言"), uidAndSeatNumDic[uid].ToString()));
                ShowRecognizeWerewolf();
                OnSpeak(uid, countdown);
            }
        }
    }

    /// <summary>
    /// Applies another player's action to the board. The type is compared with each PlayerExecType
    /// value. oper is the acting uid and uid is the target. The wolf-kill branch shows only to
    /// werewolves, and only when both uids have seats.
    /// </summary>
    private void OnPlayerExecNotifyEvent(PlayerExecNotify obj)
    {
        if (obj.type == PlayerExecType.TuiShui.GetHashCode())
        {
            AddMessage(string.Format(L10N.Localize("{0}号退水"), uidAndSeatNumDic[obj.oper]));
            GameAudioPlayer.PlayTuiShui();
            PlayerClickButton button = GetPlayerInfoBox(obj.oper);
            if (null != button)
            {
                button.SetPoliceImage(PlayerClickButton.PolicType.TuiSHui.GetHashCode());
            }
        }
        else if (obj.type == PlayerExecType.LangRenShaRen.GetHashCode())
        {
            if (myJob == Job.WEREWOLF)
            {
                if (!(uidAndSeatNumDic.ContainsKey(obj.oper) && uidAndSeatNumDic.ContainsKey(obj.uid)))
                {
                    return;
                }

                MessageBox.Prompt(string.Format(L10N.Localize("{0}号玩家想杀{1}号"), uidAndSeatNumDic[obj.oper], uidAndSeatNumDic[obj.uid]));

                PlayerClickButton button = GetPlayerInfoBox(obj.oper);
                if (null != button)
                {
                    button.SetWolfKillNumber(uidAndSeatNumDic[obj.uid]);
                }
            }
        }
        else if (obj.type == PlayerExecType.DangXuanJingZhang.GetHashCode())
        {
            Btn_tuiShui.SetActive(false);
            foreach (var item in playerClickButtonList)
            {
                item.Value.SetPoliceImage(PlayerClickButton.PolicType.None.GetHashCode());
            }

            // A uid of 0 means no sheriff was elected. All badges have already been cleared above,
            // so the board then shows none.
            if (obj.uid != 0)
            {
                PlayerClickButton button2 = GetPlayerInfoBox(obj.uid);
                if (null != button2)
                {
                    button2.SetPoliceImage(PlayerClickButton.PolicType.Jingzhang.GetHashCode());
                }
                AddMessage(string.Format("{0}号当选为警长", uidAndSeatNumDic[obj.uid]));
                ExecNotifyUI.ShowUI(this, remotePlayerInfoList[obj.uid], uidAndSeatNumDic[obj.uid], obj);
            }
            else
            {
                AddMessage(string.Format("本轮没有人当选为警长"));
                ExecNotifyUI.ShowUI(this, null, 0, obj);
            }
        }
        else if (obj.type == PlayerExecType.BaiChiShenFenXianShi.GetHashCode())
        {
            AddMessage(string.Format(L10N.Localize("{0}号白痴被翻牌"), uidAndSeatNumDic[obj.oper]));
            ExecNotifyUI.ShowUI(this, remotePlayerInfoList[obj.uid], uidAndSeatNumDic[obj.uid], obj);
            GameAudioPlayer.PlayTrigger();

            PlayerClickButton button = GetPlayerInfoBox(obj.oper);
            if (null != button)
            {
                button.SetJob(Job.IDIOT);
            }

        }
        else if (obj.type == PlayerExecType.YiJiaoJingHui.GetHashCode())
        {
            // The badge handover ends the sheriff's pending click. A uid of 0 or below means the
            // badge was not passed on. CheriffUID is updated in both cases.
            OnButtonClickEvent = null;
            if (obj.uid <= 0)
            {
                ExecNotifyUI.ShowUI(this, null, obj.uid, obj);
            }
            else
            {
                AddMessage(string.Format(L10N.Localize("{0}号将警徽移交给{1}号"), uidAndSeatNumDic[obj.oper], uidAndSeatNumDic[obj.uid]));
                if (obj.oper != DataPool.Instance.LocalUID)
                {
                    ExecNotifyUI.ShowUI(this, remotePlayerInfoList[obj.uid], uidAndSeatNumDic[obj.uid], obj);
                }

                PlayerClickButton button1 = GetPlayerInfoBox(obj.oper);
                if (null != button1)
                {
                    button1.SetPoliceImage(PlayerClickButton.PolicType.None.GetHashCode());
                }

                PlayerClickButton button2 = GetPlayerInfoBox(obj.uid);
                if (null != button2)
                {
                    button2.SetPoliceImage(PlayerClickButton.PolicType.Jingzhang.GetHashCode());
                }
            }


            // Kept in DataPool so the later CheriffPower phase can tell whether the local player
            // is sheriff.
            DataPool.Instance.CheriffUID = obj.uid;
        }
        else if (obj.type == PlayerExecType.LieRenDaiRen.GetHashCode())
        {
            OnButtonClickEvent = null;
            GetPlayerInfoBox(obj.uid).SetDeathState(PlayerClickButton.DeathState.Dead.GetHashCode());
            GameAudioPlayer.PlayShootSound();
            AddMessage(string.Format(L10N.Localize("{0}号带走了{1}号"), uidAndSeatNumDic[obj.oper], uidAndSeatNumDic[obj.uid]));
            // The player who acted already saw their own choice, so only other players get the
            // notice screen.
            if (obj.oper != DataPool.Instance.LocalUID)
            {
                ExecNotifyUI.ShowUI(this, remotePlayerInfoList[obj.oper], uidAndSeatNumDic[obj.oper], obj);
            }
        }
        else if (obj.type == PlayerExecType.RenLang.GetHashCode())
        {
            GameAudioPlayer.PlayZiBao();
            Btn_recognizeWerewolf.SetActive(false);
            AddMessage(string.Format(L10N.Localize("{0}号自爆"), uidAndSeatNumDic[obj.oper]));

            List<RemotePlayerInfo> deadPlayers = new List<RemotePlayerInfo>();
            deadPlayers.Add(remotePlayerInfoList[obj.oper]);
            List<int> deadSeats = new List<int>();
            deadSeats.Add(uidAndSeatNumDic[obj.oper]);
            DeathInformationUI.ShowUI(deadPlayers, deadSeats);

            OnButtonClickEvent = null;
            GetPlayerInfoBox(obj.uid).SetDeathState(PlayerClickButton.DeathState.Dead.GetHashCode());
            GetPlayerInfoBox(obj.uid).SetJob(Job.WEREWOLF);
        }
        else if (obj.type == PlayerExecType.FreeSpeechStart.GetHashCode())
        {
            if (mDayornight == 1)
            {
                if (myJob == Job.WEREWOLF)
                {
                    GetPlayerInfoBox(obj.uid).BeginSpeak(true);
                }
            }
            else
            {
                GetPlayerInfoBox(obj.uid).BeginSpeak(true);
            }
        }
        else if (obj.type == PlayerExecType.FreeSpeechEnd.GetHashCode())
        {
            GetPlayerInfoBox(obj.uid).BeginSpeak(false);
        }
    }

    /// <summary>
    /// The answer to the local player's own request. Each nonzero state listed shows its own
    /// localized prompt and stops there. Any other state counts as success and goes on to the
    /// type-specific steps below.
    /// </summary>
    private void OnPlayerExecAnswerEvent(PlayerExecAnswer obj)
    {
        if (obj.state == 1)
        {
            if (obj.type == PlayerExecType.SelectJob.GetHashCode())
            {
                MessageBox.Prompt(L10N.Localize("已经被其他玩家抢到！"));
            }
            else
            {
                MessageBox.Prompt(L10N.Localize("操作失败"));
            }
            return;
        }

        if (obj.state == 2)
        {
            MessageBox.Prompt(L10N.Localize("不在操作时间内"));
            return;
        }
        if (obj.state == 3)
        {
            MessageBox.Prompt(L10N.Localize("不能和前一天守卫同一人"));
            return;
        }
        if (obj.state == 4)
        {
            MessageBox.Prompt(L10N.Localize("死人不能操作"));
            return;
        }
        if (obj.state == 5)
        {
            MessageBox.Prompt(L10N.Localize("你已经死亡不能操作"));
            return;
        }
        if (obj.state == 6)
        {
            MessageBox.Prompt(L10N.Localize("你已经操作过了"));
            return;
        }
        if (obj.state == 7)
        {
            MessageBox.Prompt(L10N.Localize("不能操作自己"));
            return;
        }
        if (obj.state == 8)
        {
            MessageBox.Prompt(L10N.Localize("此人不能给他投票"));
            return;
        }
        if (obj.state == 9)
        {
            MessageBox.Prompt(L10N.Localize("你不能操作"));
            return;
        }
        if (obj.state == 10)
        {
            MessageBox.Prompt(L10N.Localize("此人已经验过了"));
            return;
        }
        if (obj.state == 11)
        {
            MessageBox.Prompt(L10N.Localize("白痴已经被翻牌不能被操作"));
            return;
        }
        if (obj.state == 12)
        {
            MessageBox.Prompt(L10N.Localize("你是白痴已经被翻牌不能被操作"));
            return;
        }
        if (obj.state == 13)
        {
            MessageBox.Prompt(L10N.Localize("此人已经验过了"));
            return;
        }
        if (obj.state == 50)
        {
            MessageBox.Prompt(L10N.Localize("资源不足!"));
            return;
        }
        if (obj.state == 51)
        {
            MessageBox.Prompt(L10N.Localize("道具不足!"));
            return;
        }
        // A seer check or a poison is a single action, so its click handler is removed once the
        // server has accepted it.
        if (obj.type == PlayerExecType.YuYanJiaYanRen.GetHashCode()
            || obj.type == PlayerExecType.NvWuDuRen.GetHashCode())
        {
            OnButtonClickEvent = null;
        }
        if (obj.type == PlayerExecType.TuiShui.GetHashCode())
        {
            Btn_tuiShui.SetActive(false);
            GameAudioPlayer.PlayTuiShui();
        }
        else if (obj.type == PlayerExecType.YuYanJiaYanRen.GetHashCode())
        {
            // ender carries "uid:camp". A check of seat uid 1001 returning "1001:1" puts camp
            // image 1 on that player's box.
            string[] endorserData = obj.ender.Split(':');
            GetPlayerInfoBox(int.Parse(endorserData[0])).SetCampImage(int.Parse(endorserData[1]));
            ExecAnswerUI.ShowUI(remotePlayerInfoList[int.Parse(endorserData[0])], uidAndSeatNumDic[int.Parse(endorserData[0])], obj);
            SetContentLabel(string.Empty);
        }
        else if (obj.type == PlayerExecType.ShangJing.GetHashCode())
        {
            GetMyPlayerClickButton().SetPoliceImage(PlayerClickButton.PolicType.ShangJing.GetHashCode());
        }

    }

    /// <summary>
    /// Shows the recognize-werewolf button only to a living werewolf and hides it for everyone
    /// else.
    /// </summary>
    void ShowRecognizeWerewolf()
    {
        if (this.myJob == Job.WEREWOLF && !IsSelfDied)
        {
            Btn_recognizeWerewolf.SetActive(true);
        }
        else
        {
            Btn_recognizeWerewolf.SetActive(false);
        }
    }

    void CleanRecognizeWerewolf()
    {
        Btn_recognizeWerewolf.SetActive(false);
    }

    private void SetTitleLabel(string title)
    {
        Comp_dayNum.Find("Text").SetText(L10N.Localize(title));
    }

    /// <summary>
    /// Applies a new phase. The common resets always run first: buttons, process number,
    /// speaking-order marks, click handler, countdown, and the day or night switch. Then the branch
    /// for operProcess installs a click handler or prompts. IntheGame also calls this to replay the
    /// current phase after a rejoin.
    /// </summary>
    private void OnExecGameNotifyEvent(ExecGameNotify notify)
    {
        ProcessData obj = notify.data;

        UpdateButton(obj);
        mRoomInfo.baseInfo.process = obj.operProcess;
        ClearCheriffSelectFlag();
        currentOperProcess = (OperProcessType)obj.operProcess;
        OnButtonClickEvent = null;
        CleanRecognizeWerewolf();
        SetContentLabel(string.Empty);
        SetCountDownTime(obj.countdown);
        // At night the microphone is lowered before the day/night switch. This also covers
        // werewolves, who stay in the voice channel.
        if (obj.dayornight == 1) AMGVoice.GetInstance().AMGMicDown();
        SetDayOrNight(obj.dayornight, obj.day);
        // The vote sound keeps playing only through the two PK vote phases; every other phase
        // stops it.
        if (obj.operProcess != OperProcessType.FangZhuPkTouPiao.GetHashCode()
            && obj.operProcess != OperProcessType.JingZhangPkTouPiao.GetHashCode())
        {
            GameAudioPlayer.CloseTouPiao();
        }

        if (obj.operProcess == OperProcessType.StartGame.GetHashCode())
        {
            InviteAndShare.SetActive(false);
            SetContentLabel(L10N.Localize("开始游戏"));
            GameAudioPlayer.PlayGameStart();
            SetTitleLabel("倒计时");
            mInGame = true;
            Comp_inTheGameButton.SetActive(true);
            Comp_waitingbuttonUI.SetActive(false);
            SetReadyBtn(false);
            EndAllSpeak();

        }
        else if (obj.operProcess == OperProcessType.RobberyJob.GetHashCode())
        {
            QiangShenFenUI.mCountDownTime = obj.countdown;
            SetContentLabel(L10N.Localize("抢身份环节"));
            SetContentLabel(L10N.Localize("抢身份环节"));
            SetContentLabel(L10N.Localize("确认身份"));

        }
        else if (obj.operProcess == OperProcessType.ShowJob.GetHashCode())
        {
            mRobJob.OnClose();
            SetContentLabel(L10N.Localize("确认身份"));
        }
        else if (obj.operProcess == OperProcessType.SEERAndWolf.GetHashCode())
        {
            OnButtonClickEvent = null;
            // Waiting screen in the night's first step. It is skipped only in the six-player mode,
            // and only for the seer and werewolves.
            if (DataPool.Instance.PlayerMode != CreateTeamType.Six || myJob != Job.SEER)
            {
                if (DataPool.Instance.PlayerMode != CreateTeamType.Six || myJob != Job.WEREWOLF)
                {
                    PingMingWaittingUI.ShowUI();
                }
            }

        }
        else if (obj.operProcess == OperProcessType.YuYanJiaZhiXingDongZuo.GetHashCode())
        {
            if (myJob == Job.SEER && !IsSelfDied)
            {

                MessageBox.Prompt(L10N.Localize("请选择你要验证的玩家"));
                OnButtonClickEvent = (objs) =>
                {
                    if (DataPool.Instance.IsSelf(objs))
                    {
                        MessageBox.Prompt(L10N.Localize("不能验证自己"));

                    }
                    else
                    {
                        GameBackend.PlayerExecRequest(PlayerExecType.YuYanJiaYanRen, objs);

                    }

                };
                SetContentLabel(L10N.Localize("预言家请执行动作"));
            }

        }
        else if (obj.operProcess == OperProcessType.LangRenZhiXingDongZuo.GetHashCode())
        {
            if (myJob == Job.WEREWOLF)
            {
                if (!IsSelfDied)
                {
                    WolfTalkUI.ShowUI(this);
                    MessageBox.Prompt(L10N.Localize("请选择你要杀死的玩家"));
                    OnButtonClickEvent = (objs) =>
                    {
                        GameBackend.PlayerExecRequest(PlayerExecType.LangRenShaRen, objs);
                    };
                }
                SetContentLabel(L10N.Localize("狼人请执行动作"));
                GameAudioPlayer.StopPlayNightAudio();
            }

        }
        else if (obj.operProcess == OperProcessType.CheriffPower.GetHashCode())
        {
            SetContentLabel(L10N.Localize("警长点击玩家头像,选择发言顺序"));
            // Only the sheriff chooses. The seats next to the sheriff wrap around the table. In a
            // 12-seat room, sheriff seat 1 gives numUp 12 and numDown 2, and seat 12 gives numUp
            // 11 and numDown 1. Clicking the numUp seat sends 0; any other click sends 1. Both
            // marks are then cleared.
            if (DataPool.Instance.LocalUID == DataPool.Instance.CheriffUID)
            {
                var selfSeatNum = uidAndSeatNumDic[obj.drug];
                int numUp = selfSeatNum - 1;
                if (selfSeatNum == 1)
                {
                    numUp = mRoomInfo.baseInfo.roomType;
                }
                int numDown = selfSeatNum + 1;
                if (mRoomInfo.baseInfo.roomType == selfSeatNum)
                {
                    numDown = 1;
                }

                playerClickButtonList[numUp].SetPolicUpAndDown(0);
                playerClickButtonList[numDown].SetPolicUpAndDown(1);
                OnButtonClickEvent = (objs) =>
                {
                    int num = GetSeatNumByUid(objs);
                    playerClickButtonList[num].SetImageSelected(false);
                    int upOrDown = objs;
                    if (num == numUp)
                    {
                        upOrDown = 0;
                    }
                    else
                    {
                        upOrDown = 1;
                    }

                    playerClickButtonList[numUp].CleanPolicUpandDown();
                    playerClickButtonList[numDown].CleanPolicUpandDown();
                    GameBackend.PlayerExecRequest(PlayerExecType.PoliceDecisionTalk, upOrDown);
                };
            }
        }
        else if (obj.operProcess == OperProcessType.NvWuZhiXingDongZuo.GetHashCode())
        {
            if (myJob == Job.SORCERESS && !IsSelfDied)
            {
                // An empty objs, or "0", means no one died tonight, so only the poison can be
                // offered (drug 2 or 3). Otherwise objs is the victim's uid and the rescue prompt
                // appears. Declining with drug 3 goes on to the poison choice, and declining with
                // drug 1 sends a rescue of -1.
                if (string.IsNullOrEmpty(obj.objs) || obj.objs.Equals("0"))
                {
                    if (obj.drug == 2 || obj.drug == 3) //1-解药2-毒药3-全部
                    {
                        RoomMessageBoxTipUI.Prompt(L10N.Localize("使用毒药请点击玩家头像"));
                        SetCancelButton(true);
                        OnButtonClickEvent = (objs) =>
                        {
                            GameBackend.PlayerExecRequest(PlayerExecType.NvWuDuRen, objs);
                            RoomMessageBoxTipUI.IsNeedActive = false;
                            SetCancelButton(false);
                        };
                    }
                }
                else
                {
                    if (obj.drug == 1 || obj.drug == 3)
                    {//1-解药2-毒药3-全部
                        RoomMessageBoxTipUI.MsgBox(L10N.Localize(string.Format("女巫仅首夜可自救；\n{0}号玩家死亡，是否使用解药", uidAndSeatNumDic[int.Parse(obj.objs)])), true, (ok) =>
                        {
                            if (ok)
                            {
                                GameBackend.PlayerExecRequest(PlayerExecType.NvWuJiuRen, int.Parse(obj.objs));
                            }
                            else
                            {
                                if (obj.drug == 3)
                                {
                                    SorceressTriggerPoisonPeopleSkill(obj);
                                }
                                else
                                {
                                    GameBackend.PlayerExecRequest(PlayerExecType.NvWuJiuRen, -1);
                                }
                            }
                        });
                    }

                    SetContentLabel(L10N.Localize("女巫请执行动作"));
                }
            }
        }
        else if (obj.operProcess == OperProcessType.JingXuanJingZhang.GetHashCode())
        {
            if (isFirstJingXuanJingZhang)
            {
                GameAudioPlayer.PlayJingXuanJingZhangSound();
                isFirstJingXuanJingZhang = false;
            }
            else
            {
                GameAudioPlayer.PlayJingXuanJingZhangAgainSound();
            }
            AddMessage(L10N.Localize("竞选警长"));
            SetContentLabel(L10N.Localize("竞选警长"));

        }
        else if (obj.operProcess == OperProcessType.JingZhangFaYan.GetHashCode())
        {
        }
        else if (obj.operProcess == OperProcessType.JingZhangTouPiao.GetHashCode() || obj.operProcess == OperProcessType.JingZhangPkTouPiao.GetHashCode())
        {
            touPiao = GameAudioPlayer.PlayVote();
            GameAudioPlayer.PlayJingZhangTouPiaoSound();
            // Only seated players who did not stand get a vote handler. The handler checks the
            // badge state again on each click, and a successful vote hides the abstain button.
            if (!IsSelfShangJing)
            {
                if (uidAndSeatNumDic.ContainsKey(DataPool.Instance.LocalUID))
                {
                    OnButtonClickEvent = (objs) =>
                    {
                        if (GetMyPlayerClickButton().policeType == PlayerClickButton.PolicType.ShangJing || GetMyPlayerClickButton().policeType == PlayerClickButton.PolicType.TuiSHui)
                        {
                            MessageBox.Prompt(L10N.Localize("你已上警，无权投票"));
                            return;
                        }
                        Btn_Abstained.SetActive(false);
                        GameBackend.PlayerExecRequest(PlayerExecType.JingZhangTouPiao, objs);
                    };
                }
            }

            if (obj.operProcess == OperProcessType.JingZhangPkTouPiao.GetHashCode())
            {
                if (IsSelfShangJing)
                {
                    AddMessage(L10N.Localize("警长Pk竞选投票"));
                    SetContentLabel(L10N.Localize("警长Pk竞选投票"));
                }
                else
                {
                    AddMessage(L10N.Localize("警长Pk竞选投票"));
                    SetContentLabel(L10N.Localize("警长Pk竞选投票\n点击玩家头像，选择投票的目标"));
                }
            }
            else
            {
                if (IsSelfShangJing)
                {
                    AddMessage(L10N.Localize("警长竞选投票"));
                    SetContentLabel(L10N.Localize("警长竞选投票"));
                }
                else
                {
                    AddMessage(L10N.Localize("警长竞选投票"));
                    SetContentLabel(L10N.Localize("警长竞选投票\n点击玩家头像，选择投票的目标"));
                }
            }
        }
        else if (obj.operProcess == OperProcessType.FangZhuJiNengShengXiao.GetHashCode()
            || obj.operProcess == OperProcessType.WanShangCaoZuoJiNengShengXiao.GetHashCode())
        {
            // Marks every reported death and collects the profiles and seats it knows. Deaths are
            // announced here only when no skill is pending (hasSkill 0). With no deaths, the exile
            // result plays one sound at once and the night result plays another after one second.
            List<RemotePlayerInfo> deadPlayers = new List<RemotePlayerInfo>();
            List<int> deadSeats = new List<int>();

            if (obj.data == null)
            {
                return;
            }

            for (int i = 0; i < obj.data.deadUser.Count; i++)
            {
                int uid = obj.data.deadUser[i];
                PlayerClickButton button = GetPlayerInfoBox(uid);
                if (null != button)
                {
                    button.SetDeathState(PlayerClickButton.DeathState.Dead.GetHashCode());
                }
                if (remotePlayerInfoList.ContainsKey(uid))
                {
                    deadPlayers.Add(remotePlayerInfoList[uid]);
                }
                if (uidAndSeatNumDic.ContainsKey(uid))
                {
                    deadSeats.Add(uidAndSeatNumDic[uid]);
                }
            }


            if (obj.operProcess == OperProcessType.FangZhuJiNengShengXiao.GetHashCode())
            {
                if (deadSeats.Count == 0)
                {
                    GameAudioPlayer.PlayChristmasSound();
                }
                else
                {
                    if (obj.data.hasSkill == 0)
                    {
                        DeathInformationUI.ShowUI(deadPlayers, deadSeats);
                        GameAudioPlayer.PlayDeathSound();
                    }
                }
            }
            else
            {
                if (deadSeats.Count == 0)
                {
                    StartCoroutine(PlayerSoundDelay(1f));
                }
                else
                {
                    if (obj.data.hasSkill == 0)
                    {
                        DeathInformationUI.ShowUI(deadPlayers, deadSeats);
                        GameAudioPlayer.PlayDeathSound();
                    }
                }
            }



            // Joins the dead seats with "、". Seats 2 and 5 give "2、5", because the last item gets
            // no separator.
            if (deadSeats.Count > 0)
            {
                string numbers = string.Empty;
                int index = 0;
                foreach (var item in deadSeats)
                {
                    if (index == deadSeats.Count - 1)
                    {
                        numbers += item;
                    }
                    else
                    {
                        numbers += item + "、";

                    }
                    index++;
                }
                AddMessage(string.Format(L10N.Localize("{0}号死亡"), numbers));
            }

            SetContentLabel(L10N.Localize("等待技能触发"));

            if (obj.data != null)
            {
                if (obj.data.hasSkill != 0)
                {
                    // A pending skill applies to the local player only if they are among the dead.
                    // hasSkill 1 starts the hunter's shot and 2 the badge handover. For 3, the
                    // local player is asked first and the next avatar click then acts: handing
                    // over to another player, or sending 0 if they declined. After that comes the
                    // hunter's shot, which only a HUNTER gets.
                    if (obj.data.deadUser.Contains(DataPool.Instance.LocalUID))
                    {
                        if (obj.data.hasSkill == 1)
                        {
                            HunterTriggerSkill();
                        }
                        else if (obj.data.hasSkill == 2)
                        {
                            SheriffTriggerSkill(1);
                        }
                        else if (obj.data.hasSkill == 3)
                        {
                            RoomMessageBoxTipUI.MsgBox(L10N.Localize("你已死亡，是否移交警徽"), false, (isOk) =>
                            {
                                OnButtonClickEvent = (objs) =>
                                {
                                    if (isOk == true)
                                    {
                                        if (DataPool.Instance.IsSelf(objs))
                                        {
                                            MessageBox.Prompt(L10N.Localize("不能移交给自己"));
                                        }
                                        else
                                        {
                                            GameBackend.PlayerExecRequest(PlayerExecType.YiJiaoJingHui, objs);
                                            DataPool.Instance.CheriffUID = objs;
                                            HunterTriggerSkill();
                                        }

                                    }
                                    else
                                    {
                                        GameBackend.PlayerExecRequest(PlayerExecType.YiJiaoJingHui, 0);
                                        DataPool.Instance.CheriffUID = 0;
                                        HunterTriggerSkill();
                                    }

                                };
                            });
                        }
                    }
                    // hasSkill 4 starts the badge handover without the dead-player check above.
                    if (obj.data.hasSkill == 4)
                    {
                        SheriffTriggerSkill(1);
                    }
                }

            }


        }
        else if (obj.operProcess == OperProcessType.AmpleAbstain.GetHashCode())
        {
        }
        else if (obj.operProcess == OperProcessType.FangZhuFaYan.GetHashCode())
        {
            ShowRecognizeWerewolf();
        }
        else if (obj.operProcess == OperProcessType.FangZhuTouPiao.GetHashCode() || obj.operProcess == OperProcessType.FangZhuPkTouPiao.GetHashCode())
        {
            EndAllSpeak();
            touPiao = GameAudioPlayer.PlayVote();
            if (obj.operProcess == OperProcessType.FangZhuTouPiao.GetHashCode())
            {
                SetSpeakButton(false);
                AddMessage(L10N.Localize("放逐投票"));
                MessageBox.Prompt(L10N.Localize("点击玩家头像，选择投票的目标"));
                AddMessage(L10N.Localize("点击玩家头像，选择投票的目标"));
                SetContentLabel(L10N.Localize("放逐投票"));
                GameAudioPlayer.PlayFangZhuTiaoPiao();
            }
            if (obj.operProcess == OperProcessType.FangZhuPkTouPiao.GetHashCode())
            {
                SetContentLabel(L10N.Localize("放逐Pk投票"));
                AddMessage(L10N.Localize("放逐Pk投票"));
            }

            // A player whose idiot card has been revealed (isSelfShowBaiChi) gets no exile-vote
            // handler.
            if (!mode.isSelfShowBaiChi)
            {
                if (uidAndSeatNumDic.ContainsKey(DataPool.Instance.LocalUID))
                {
                    OnButtonClickEvent = (objs) =>
                    {
                        GameBackend.PlayerExecRequest(PlayerExecType.FangZhuTouPiao, objs);
                        Btn_Abstained.SetActive(false);
                    };
                }
            }
        }

        else if (obj.operProcess == OperProcessType.FangZhuMain.GetHashCode())
        {
        }
    }

    private IEnumerator PlayerSoundDelay(float _delayTime)
    {
        yield return new WaitForSeconds(_delayTime);
        GameAudioPlayer.PlayNoDeathSound();
    }

    void CleanSelectState()
    {

        foreach (var item in playerClickButtonList)
        {
            item.Value.SetImageSelected(false);
        }
    }

    /// <summary>
    /// Clears wolf-kill marks on every known player's box and raises the static box event when
    /// someone has subscribed to it.
    /// </summary>
    void CleanWolfState()
    {
        foreach (var item in remotePlayerInfoList)
        {
            PlayerClickButton button = GetPlayerInfoBox(item.Key);
            if (null != button)
            {
                button.CleanWolfState();
            }
        }

        if (PlayerClickButton.PlayerClickButtonEvent != null)
        {
            PlayerClickButton.PlayerClickButtonEvent();
        }
    }
    string AddMessageDay;
    string AddMessageToDay;

    string AddMessageNight;
    string AddMessageToNight;
    /// <summary>
    /// Posts the day header once per day number. Later phases on day 2 make the same string, which
    /// matches AddMessageToDay, so the header is not added again.
    /// </summary>
    void AddMessageTextDay(int day)
    {
        AddMessageDay = string.Format(L10N.Localize("<color=#FECE5C><size=30>第{0}天</size></color>\n"), day.ToChinese());
        if (AddMessageToDay != AddMessageDay)
        {
            AddMessageToDay = AddMessageDay;
            AddMessage(AddMessageToDay);
        }
    }

    void AddMessageTextNight(int day)
    {
        AddMessageNight = string.Format(L10N.Localize("<color=#FECE5C><size=30>第{0}夜</size></color>\n"), day.ToChinese());
        if (AddMessageToNight != AddMessageNight)
        {

            AddMessageToNight = AddMessageNight;
            AddMessage(AddMessageToNight);
        }
    }
    /// <summary>
    /// Sets the title and background for the given day and phase. Only a real change of mDayornight
    /// posts the nightfall or daybreak messages, changes the voice channel, plays the fade and
    /// cleans up audio. Day 1 night has its own one-time first-night header.
    /// </summary>
    void SetDayOrNight(int _dayornight, int day)
    {
        if (day == 1 && _dayornight == 1)
        {
            EndAllSpeak();
            nightMusic = GameAudioPlayer.PlayNightSound();
            Comp_dayNum.Find("Text").SetText(L10N.Localize("首夜"));

            OneNight = "<color=#FECE5C><size=30>首夜</size></color>\n";
            if (OneToNight != OneNight)
            {
                OneToNight = OneNight;
                AddMessage(OneToNight);
            }
        }
        else if (_dayornight == 0)
        {
            Comp_dayNum.Find("Text").SetText(string.Format(L10N.Localize("第{0}天"), day.ToChinese()));
            AddMessageTextDay(day);
            Comp_daytime.GetOrAdd<Image>().color = Color.white;
        }
        else if (_dayornight == 1)
        {
            EndAllSpeak();
            nightMusic = GameAudioPlayer.PlayNightSound();
            Comp_dayNum.Find("Text").SetText(string.Format(L10N.Localize("第{0}夜"), day.ToChinese()));
            AddMessageTextNight(day);
            Comp_nightTime.GetOrAdd<Image>().color = Color.white;

        }

        if (_dayornight != mDayornight)
        {
            mDayornight = _dayornight;
            if (mDayornight == 1)
            {
                AddMessage(L10N.Localize("天黑了"));

                EndAllSpeak();
                // Roles with a night action (seer, werewolf, sorceress) skip the waiting screen;
                // everyone else sees it.
                if (myJob != Job.SEER && myJob != Job.WEREWOLF && myJob != Job.SORCERESS)
                {
                    PingMingWaittingUI.ShowUI();
                }

                switch (DataPool.Instance.PlayerMode)
                {
                    case CreateTeamType.Six:
                    case CreateTeamType.Nine:
                        AddMessage(L10N.Localize("预言家、狼人执行动作"));
                        break;
                    case CreateTeamType.Twelve:
                        AddMessage(L10N.Localize("预言家、女巫、狼人执行动作"));
                        break;
                    default:
                        break;
                }

                if (myJob != Job.WEREWOLF)
                {
                    AMGVoice.GetInstance().AMGLeaveChannel();
                }

                GameAudioPlayer.PlayTianHeiBiYanSound();

                PlayNighttimeEffect();
                // Night music starts only if the phase branches above have not already started it.
                if (nightMusic == null)
                {
                    nightMusic = GameAudioPlayer.PlayNightSound();
                }


            }
            else if (mDayornight == 0)
            {
                if (myJob != Job.WEREWOLF)
                {
                    AMGVoice.GetInstance().AMGJoinChannel(mode.seq);
                }

                PlayDaytimeEffect();
                // By day, wolf marks, selections and night audio from the night are cleared.
                CleanWolfState();
                CleanSelectState();
                AddMessage(L10N.Localize("天亮了"));
                GameAudioPlayer.PlayTianLiangLeSound();
                CleanNightAudio();
            }
        }
        today = day;
    }
    /// <summary>
    /// 白天天亮进入界面动画
    /// </summary>
    void PlayDaytimeEffect()
    {
        // Fades the night layer from white to transparent and puts it on top, so the day layer
        // shows through as it fades.
        Comp_daytime.GetOrAdd<uTools.uTweenColor>().from = Color.white;
        Comp_nightTime.GetOrAdd<uTools.uTweenColor>().ResetToBeginning();
        Comp_daytime.GetOrAdd<uTools.uTweenColor>().ResetToBeginning();

        uTools.uTweenColor.Begin(Comp_nightTime.gameObject, 3, 0, Color.white, new Color(1, 1, 1, 0));
        Comp_nightTime.SetAsLastSibling();

    }
    /// <summary>
    /// 晚上天黑进入界面动画
    /// </summary>
    void PlayNighttimeEffect()
    {
        // The reverse of the daytime effect: the day layer is put on top and fades out over the
        // night layer.
        Comp_nightTime.GetOrAdd<uTools.uTweenColor>().from = Color.white;
        Comp_nightTime.GetOrAdd<uTools.uTweenColor>().ResetToBeginning();
        Comp_daytime.GetOrAdd<uTools.uTweenColor>().ResetToBeginning();

        uTools.uTweenColor.Begin(Comp_daytime.gameObject, 3, 0, Color.white, new Color(1, 1, 1, 0));
        Comp_daytime.SetAsLastSibling();
    }
    GameObject nightMusic;

    public void CleanNightAudio()
    {
        if (nightMusic)
        {
            Destroy(nightMusic);
        }
    }
    /// <summary>
    /// Offers the poison after the sorceress declines a rescue while holding both potions. One
    /// click sends the poison; the cancel button sends -1 instead.
    /// </summary>
    void SorceressTriggerPoisonPeopleSkill(ProcessData obj)
    {
        RoomMessageBoxTipUI.Prompt(L10N.Localize("请选择你要毒死的玩家"));
        SetCancelButton(true);
        OnButtonClickEvent = (objs) =>
        {
            GameBackend.PlayerExecRequest(PlayerExecType.NvWuDuRen, objs);
            RoomMessageBoxTipUI.IsNeedActive = false;
            SetCancelButton(false);

        };
    }

    /// <summary>
    /// Lets a dead sheriff pass the badge by clicking another player, and refuses a click on self.
    /// mDieType 1 tells the cancel button to send a handover to uid 0.
    /// </summary>
    void SheriffTriggerSkill(int _dieType)
    {
        SetContentLabel(L10N.Localize("你已死亡！\n点击玩家头像移交警徽！"));
        mDieType = _dieType;
        SetCancelButton(true);

        OnButtonClickEvent = (objs) =>
        {
            if (DataPool.Instance.IsSelf(objs))
            {
                MessageBox.Prompt(L10N.Localize("不能移交给自己"));
            }
            else
            {
                GameBackend.PlayerExecRequest(PlayerExecType.YiJiaoJingHui, objs);
                DataPool.Instance.CheriffUID = objs;
                mDieType = 0;
                SetCancelButton(false);
            }
        };
    }
    /// <summary>
    /// Sets up the shot only when the local job is HUNTER; for any other job it does nothing.
    /// </summary>
    void HunterTriggerSkill()
    {

        if (myJob == Job.HUNTER)
        {
            SetContentLabel(L10N.Localize("开枪带走一名玩家\n点击目标头像发动技能"));
            SetCancelButton(true);
            OnButtonClickEvent = (objs) =>
            {
                GameBackend.PlayerExecRequest(PlayerExecType.LieRenDaiRen, objs);
                SetCancelButton(false);
            };
        }

    }

    /// <summary>
    /// Switches to the in-game layout. When the room info has game data, as on rejoin, it restores
    /// deaths, the revealed idiot, the sheriff badge, the local job and seer results. It then sets
    /// day or night and replays the current phase through OnExecGameNotifyEvent.
    /// </summary>
    private void IntheGame()
    {
        Comp_waitingbuttonUI.SetActive(false);

        Btn_tuiShui.SetActive(false);
        CleanRecognizeWerewolf();

        CleanWolfState();
        Comp_inTheGameButton.SetActive(true);
        Btn_leave.SetActive(false);
        Btn_pressAndSpeak.SetActive(false);

        if (mRoomInfo.gameInfo != null)
        {
            DeathList();
            if (mRoomInfo.gameInfo.idiotUid != 0)
            {
                GetPlayerInfoBox(mRoomInfo.gameInfo.idiotUid).SetJob(Job.IDIOT);
            }

            if (mRoomInfo.gameInfo.standUid != 0)
            {
                GetPlayerInfoBox(mRoomInfo.gameInfo.standUid).SetPoliceImage(PlayerClickButton.PolicType.Jingzhang.GetHashCode());
                DataPool.Instance.CheriffUID = mRoomInfo.gameInfo.standUid;
            }


            if (mRoomInfo.gameInfo.userData != null)
            {
                myJob = (Job)mRoomInfo.gameInfo.userData.job;
                SetJobData(mRoomInfo.gameInfo.userData.objs);

                if (myJob == Job.SEER)
                {
                    // The seer's objs is a comma list of "uid:camp" pairs, with empty entries
                    // dropped. "1001:1,1002:0" gives the first player camp image 1 and the second
                    // camp image 0.
                    string[] endorserData = mRoomInfo.gameInfo.userData.objs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < endorserData.Length; i++)
                    {
                        var endorserData2 = endorserData[i].Split(':');
                        GetPlayerInfoBox(int.Parse(endorserData2[0])).SetCampImage(int.Parse(endorserData2[1]));
                    }
                }
            }

            SetDayOrNight(mRoomInfo.gameInfo.processData.dayornight, mRoomInfo.gameInfo.processData.day);
            ExecGameNotify obj = new ExecGameNotify();
            obj.data = mRoomInfo.gameInfo.processData;
            OnExecGameNotifyEvent(obj);
        }
    }

    /// <summary>
    /// A seat counts as usable unless its box is dead or offline. A seat number with no box counts
    /// as usable.
    /// </summary>
    bool IsCanUsePlayer(int _num)
    {
        if (playerClickButtonList.ContainsKey(_num))
        {
            if (playerClickButtonList[_num].isDeath)
            {
                return false;
            }
            if (playerClickButtonList[_num].GetOnline() == false)
            {
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// Returns the uid seated at a seat number, or 0 when nobody sits there.
    /// </summary>
    int GetSeatUidByNum(int _num)
    {
        foreach (var item in uidAndSeatNumDic)
        {
            if (item.Value == _num)
            {
                return item.Key;
            }
        }
        return 0;
    }
    /// <summary>
    /// Returns a uid's seat, or 0 for an unseated uid. Seat 0 has no box, so callers test for it.
    /// </summary>
    int GetSeatNumByUid(int _uid)
    {
        foreach (var item in uidAndSeatNumDic)
        {
            if (item.Key == _uid)
            {
                return item.Value;
            }
        }
        return 0;
    }

    void ClearCheriffSelectFlag()
    {
        foreach (var item in playerClickButtonList)
        {
            item.Value.CleanPolicUpandDown();
        }
    }

    /// <param name="_num">当前的座位号</param>
    /// <param name="isDown">1,为下一个，0 为上一个</param>
    int GetUsePlayerNum(int _num, bool isDown)
    {
        if (isDown)
        {
            int num = 0;
            if (_num != mRoomInfo.baseInfo.roomType)
            {
                num = _num + 1;
            }
            else
            {
                num = 1;
            }

            int index = 0;
            while (!IsCanUsePlayer(num))
            {
                if (num != mRoomInfo.baseInfo.roomType)
                {
                    num = num + 1;
                }
                else
                {
                    num = 1;
                }

                index++;
                if (index >= mRoomInfo.baseInfo.roomType)
                {
                    num = 0;
                    break;
                }

            }


            return num;
        }
        else
        {
            int num = 0;
            if (_num != 1)
            {
                num = _num - 1;
            }
            else
            {
                num = mRoomInfo.baseInfo.roomType;

            }

            int index = 0;
            while (!IsCanUsePlayer(num))
            {
                if (num != 1)
                {
                    num = num - 1;
                }
                else
                {
                    num = mRoomInfo.baseInfo.roomType;
                }

                index++;
                if (index >= mRoomInfo.baseInfo.roomType)
                {
                    num = 0;
                    break;

                }


            }
            return num;


        }
    }

    /// <summary>
    /// sitState values: 0 is alive and online, 1 dead and online, 2 alive and offline, 3 dead and
    /// offline. The loop stops at the first uid without a box.
    /// </summary>
    private void DeathList()
    {
        for (int i = 0; i < mRoomInfo.gameInfo.sitState.Count; i++)
        {
            PlayerClickButton button = GetPlayerInfoBox(mRoomInfo.gameInfo.sitState[i].key);
            if (null == button)
            {
                break;
            }
            if (mRoomInfo.gameInfo.sitState[i].value == 0 || mRoomInfo.gameInfo.sitState[i].value == 2)
            {
                button.SetDeathState(PlayerClickButton.DeathState.Alive.GetHashCode());
            }
            if (mRoomInfo.gameInfo.sitState[i].value == 1 || mRoomInfo.gameInfo.sitState[i].value == 3)
            {
                button.SetDeathState(PlayerClickButton.DeathState.Dead.GetHashCode());
            }
            if (mRoomInfo.gameInfo.sitState[i].value == 2 || mRoomInfo.gameInfo.sitState[i].value == 3)
            {
                button.SetOnline(false);
            }
        }

    }

    /// <summary>
    /// The waiting layout: leave and push-to-talk are shown, invite and share are shown unless
    /// isIosCheck is set, and the ready button follows the local sit entry.
    /// </summary>
    private void ReadyGame()
    {
        Comp_inTheGameButton.SetActive(false);
        Comp_waitingbuttonUI.SetActive(true);
        Btn_leave.SetActive(true);
        Btn_pressAndSpeak.SetActive(true);

        if (DataPool.Instance.isIosCheck)
        {
            InviteAndShare.SetActive(false);
        }
        else
        {
            InviteAndShare.SetActive(true);
        }
        SetReadyBtn(true);



        SetSitButton();
    }

    private void OnBeginGameNotifyEvent(BeginGameNotify obj)
    {
        IntheGame();
    }

    private void OnReadyFinishNotify(ReadyFinishNotify obj)
    {

    }

    /// <summary>
    /// Only the local player's change swaps the ready and cancel buttons; every player's box shows
    /// its own ready state.
    /// </summary>
    private void OnChangeReadyNotify(ChangeReadyNotify obj)
    {
        if (DataPool.Instance.IsSelf(obj.roleId))
        {
            if (obj.readyState == 0)
            {
                SetReadyButton(false);
            }
            else
            {
                SetReadyButton(true);
            }
        }
        PlayerClickButton button = GetPlayerInfoBox(obj.roleId);
        if (null != button)
        {
            button.SetReadyState(obj.readyState);
        }
    }

    void SetReadyButton(bool ready)
    {
        // Being ready swaps the ready or start button for the cancel button. isReady mirrors the
        // last state set.
        isReady = ready;
        SetReadyBtn(!ready);
        Btn_cancelReady.SetActive(ready);
    }

    /// <summary>
    /// Cancel shares the waiting-buttons container, so showing it also shows that container and
    /// hides push-to-talk.
    /// </summary>
    void SetCancelButton(bool show)
    {
        Comp_waitingbuttonUI.SetActive(show);
        Btn_cancelReady.SetActive(show);
        if (show) Btn_pressAndSpeak.SetActive(false);
    }

    /// <summary>
    /// Showing push-to-talk opens the waiting-buttons container and hides the leave button.
    /// </summary>
    void SetSpeakButton(bool show)
    {
        Comp_waitingbuttonUI.SetActive(show);
        if (show) Btn_leave.SetActive(false);
        Btn_pressAndSpeak.SetActive(show);
    }

    private void UpdateSitMap(List<IntIntME> sitMap, int operUid)
    {
        SetPlayerInfo();
    }

    /// <summary>
    /// Runs at the start of every phase: abstain is hidden and then shown only for vote phases, and
    /// a cancel left from the last phase is removed.
    /// </summary>
    void UpdateButton(ProcessData data)
    {
        Btn_Abstained.SetActive(false);
        SetBtn_Abstained(data.operProcess);
        SetCancelButton(false);
    }

    /// <summary>
    /// In the sheriff vote, only seated players who did not stand may abstain. In exile votes any
    /// living player may, unless their idiot card has been revealed.
    /// </summary>
    void SetBtn_Abstained(int operProcess)
    {
        if (OperProcessType.JingZhangTouPiao.GetHashCode() == operProcess)
        {
            if (!IsSelfShangJing)
            {
                if (uidAndSeatNumDic.ContainsKey(DataPool.Instance.LocalUID))
                {
                    Btn_Abstained.SetActive(!IsSelfDied && !mode.isSelfShowBaiChi);
                }
            }
        }

        if (OperProcessType.FangZhuPkTouPiao.GetHashCode() == operProcess || OperProcessType.FangZhuTouPiao.GetHashCode() == operProcess)
        {
            Btn_Abstained.SetActive(!IsSelfDied && !mode.isSelfShowBaiChi);
        }

    }

    /// <summary>
    /// Asks the server to end the local turn and hides the speaking controls at once, without
    /// waiting for the end notice.
    /// </summary>
    private void OnBtn_EndSpeakClick(PointerEventData obj)
    {
        GameBackend.PlayerEndSpeakRequest();
        isNeedMicUp = false;
        Btn_EndSpeak.SetActive(false);
        Ima_Speak.SetActive(false);
        if (speaking)
        {
            AMGVoice.GetInstance().AMGMicDown();
        }
    }
    /// <summary>
    /// Abstaining removes the click handler, so clicking an avatar afterwards sends no vote.
    /// </summary>
    private void OnBtn_AbstainedClick(PointerEventData obj)
    {
        OnButtonClickEvent = null;
        Btn_Abstained.SetActive(false);
    }

    private void OnBtn_GiveUpElectionClick(PointerEventData obj)
    {
        Btn_GiveUpElection.SetActive(false);
        Btn_Campaign.SetActive(false);
    }
    private void OnBtn_CampaignClick(PointerEventData obj)
    {
        GameBackend.PlayerExecRequest(PlayerExecType.ShangJing, DataPool.Instance.LocalUID);
        Btn_Campaign.SetActive(false);
        Btn_GiveUpElection.SetActive(false);
    }

    private void OnUsingTimeCardClick(PointerEventData obj)
    {
        GameBackend.PlayerExecRequest(PlayerExecType.UsingTimeCard, DataPool.Instance.LocalUID);
    }

    private void OnBtn_tuiShuiClick(PointerEventData obj)
    {
        Btn_tuiShui.SetActive(false);
        GameBackend.PlayerExecRequest(PlayerExecType.TuiShui, DataPool.Instance.LocalUID);
    }
    private void OnBtn_recognizeWerewolf(PointerEventData obj)
    {
        GameBackend.PlayerExecRequest(PlayerExecType.RenLang, DataPool.Instance.LocalUID);
    }

    /// <summary>
    /// One button with three meanings, chosen by currentOperProcess. In a skill phase it gives up
    /// the skill; if a badge handover was pending, it also sends a handover to uid 0. In the
    /// sorceress phase, a sorceress declines the poison with -1. At any other time it withdraws
    /// ready.
    /// </summary>
    private void OnBtn_cancelClick(PointerEventData obj)
    {


        if (currentOperProcess == OperProcessType.FangZhuJiNengShengXiao || currentOperProcess == OperProcessType.WanShangCaoZuoJiNengShengXiao)
        {
            if (mDieType == 1)
            {
                GameBackend.PlayerExecRequest(PlayerExecType.YiJiaoJingHui, 0);
            }
            SetCancelButton(false);
            mDieType = 0;
        }
        else if (currentOperProcess == OperProcessType.NvWuZhiXingDongZuo)
        {
            if (myJob == Job.SORCERESS)
            {
                GameBackend.PlayerExecRequest(PlayerExecType.NvWuDuRen, -1);
                RoomMessageBoxTipUI.IsNeedActive = false;
                SetCancelButton(false);
            }
        }
        else
        {
            GameBackend.ChangeReadyRequest(false);
        }
    }

    /// <summary>
    /// Passes only if every seat has a player and every player but the local one is ready. A partly
    /// filled room therefore cannot start.
    /// </summary>
    bool IsAllPlayerReady()
    {

        foreach (var item in playerClickButtonList)
        {
            if (!item.Value.isMySelf && item.Value.mReady == 0)
            {
                return false;
            }
            if (item.Value.IsHavePlayer() == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The master's press starts the game once all are ready; anyone else's press asks to become
    /// ready.
    /// </summary>
    private void OnBtn_readyClick(PointerEventData obj)
    {
        if (IsMyRoomMaster())
        {
            if (IsAllPlayerReady())
            {
                GameBackend.RequestEnterAlgorithm(DataPool.Instance.PlayerMode);
            }
            else
            {
                MessageBox.Prompt(L10N.Localize("请所有玩家做好准备！"));
            }
        }
        else
        {
            GameBackend.ChangeReadyRequest(true);
        }
    }

    /// <summary>
    /// Marks the master's box. A master without a seat (seat 0) marks nothing.
    /// </summary>
    void SetRoomMaster(int _uid)
    {
        int num = GetSeatNumByUid(_uid);
        if (num != 0)
        {
            playerClickButtonList[num].SetRoomMaster(true);
        }
    }

    void ClearRoomMaster(int _uid)
    {
        int num = GetSeatNumByUid(_uid);
        if (num != 0)
        {
            playerClickButtonList[num].SetRoomMaster(false);
        }
    }
    private Transform ExtraTimer;
    RoomMode mode;
    private RoomUIExtraTimer mExtraTimer;
    public bool isNeedMicUp = false;

    bool isJinMai = false;
    private Transform Btn_Jinmai;

    private bool mOutRoom;
    private string GamePattern;
    private GameObject touPiao;
    private int mRoomMasterID;
    private int today;


    /// <summary>
    /// Applies the room info. The room number and uid-to-seat map come first, then every profile
    /// plus the local player's own. The seat boxes are built before the master mark, because
    /// SetRoomMaster needs them. A nonzero process means a game is running, so IntheGame restores
    /// it; otherwise the room opens in the waiting state.
    /// </summary>
    public void InitData(RoomInfo _roomInfo)
    {
        mRoomInfo = _roomInfo;
        Btn_setting.SetActive(true);
        Tex_MasterNum.SetActive(true);
        Tex_MasterNum.SetText("房间号：" + mRoomInfo.baseInfo.roomId.ToString());
        SetUidAndSeatNumDic(mRoomInfo.sitMap);


        for (int i = 0; i < mRoomInfo.roles.Count; i++)
        {
            if (!remotePlayerInfoList.ContainsKey(mRoomInfo.roles[i].uid))
            {
                remotePlayerInfoList.Add(mRoomInfo.roles[i].uid, mRoomInfo.roles[i]);
            }
        }
        var role = new RemotePlayerInfo();
        role.uid = DataPool.Instance.LocalUID;
        role.name = DataPool.Instance.localPlayer.name;
        role.sex = DataPool.Instance.localPlayer.sex;
        role.portrait = DataPool.Instance.localPlayer.portrait;
        if (!remotePlayerInfoList.ContainsKey(role.uid))
        {
            remotePlayerInfoList.Add(role.uid, role);
        }

        AddMessage(string.Format("欢迎" + L10N.Localize(DataPool.Instance.localPlayer.name) + "进入" + mRoomInfo.baseInfo.roomId.ToString() + "号房间\n" + L10N.Localize(GamePattern)));
        DataPool.Instance.ResetData();

        UpdateUI();

        mRoomMasterID = _roomInfo.baseInfo.masterPid;
        SetRoomMaster(mRoomMasterID);



        if (mRoomInfo.baseInfo.process != 0)
        {
            mInGame = true;
            IntheGame();
        }
        else
        {
            mInGame = false;
            ReadyGame();
        }
    }


    void UpdateUI()
    {
        CreatePlayerUI();
        SetPlayerInfo();
    }

    /// <summary>
    /// A sit-map value ending in 1 means ready, so 71 restores the cancel-ready state. Unseated
    /// players are shown as not ready.
    /// </summary>
    void SetSitButton()
    {
        IntIntME sitMap = mRoomInfo.sitMap.Find(info => info.key == DataPool.Instance.LocalUID);
        if (sitMap != null)
        {
            isSit = true;
            SetReadyButton(sitMap.value % 10 == 1);
        }
        else
        {
            isSit = false;
            SetReadyButton(false);
        }
    }



    /// <summary>
    /// Instantiates one box per seat. totalCount / 2 go on the left and the rest on the right, so 9
    /// seats put 1–4 on the left and 5–9 on the right. Each box gets its seat number starting at 1.
    /// </summary>
    void CreatePlayerUI()
    {
        int totalCount = mRoomInfo.baseInfo.roomType;
        int curTotalCount = totalCount / 2;
        for (int i = 0; i < totalCount; i++)
        {
            GameObject item;
            if (i < curTotalCount)
            {
                item = Instantiate(itemPrefabLeft.gameObject);
                item.transform.SetParent(Comp_gridLeft);
            }
            else
            {
                item = Instantiate(itemPrefabRight.gameObject);
                item.transform.SetParent(Comp_gridRight);
            }
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            PlayerClickButton box = item.GetOrAdd<PlayerClickButton>();
            box.CreateBox(i + 1, this);
            playerClickButtonList.Add(i + 1, box);
        }
    }

    /// <summary>
    /// Fills each seated player's box from the sit map, using value / 10 as the seat. A box whose
    /// uid has no known profile is cleared. Names and sex are then refreshed.
    /// </summary>
    void SetPlayerInfo()
    {
        foreach (var item in mRoomInfo.sitMap)
        {
            if (playerClickButtonList.ContainsKey(item.value / 10))
            {
                if (remotePlayerInfoList.ContainsKey(item.key))
                {
                    playerClickButtonList[item.value / 10].SetRemotePlayerInfo(item);
                }
                else
                {
                    playerClickButtonList[item.value / 10].CleanPlayerInfo();
                }
            }
        }

        UpdateIDCards();
    }
    PlayerClickButton GetPlayerInfoBox(int uid)
    {
        if (uidAndSeatNumDic.ContainsKey(uid))
        {
            if (playerClickButtonList.ContainsKey(uidAndSeatNumDic[uid]))
            {
                return playerClickButtonList[uidAndSeatNumDic[uid]];
            }

        }
        return null;
    }

    public void SetContentLabel(string text)
    {
        Lbl_chatTips.SetText(text);
        Debug.Log(text);
    }

    String OneNight;
    String OneToNight;
    /// <summary>
    /// Stops any running countdown first, so only one coroutine writes the number at a time. Zero
    /// or negative seconds just clear the number.
    /// </summary>
    public void SetCountDownTime(int seconds, System.Action<int> secondEvent = null)
    {
        StopLabelCountdown();
        if (seconds > 0)
        {
            execIEnumerator = LabelCountdownDelay(Comp_dayNum.Find("Number").GetComponent<Text>(), "{0}S", seconds, secondEvent);
            isNoTime = false;
            StartCoroutine(execIEnumerator);
        }
        else
        {
            Comp_dayNum.Find("Number").GetComponent<Text>().text = string.Empty;
        }
    }

    void StopLabelCountdown()
    {
        if (execIEnumerator != null)
        {
            StopCoroutine(execIEnumerator);
            execIEnumerator = null;
        }
        Comp_dayNum.Find("Number").SetText(string.Empty);
    }

    public PlayerClickButton GetMyPlayerClickButton()
    {
        return GetPlayerInfoBox(DataPool.Instance.LocalUID);
    }



    /// <summary>
    /// Starting at 10, it shows 9 at once, then 8, 7, ... 0, one second apart, and clears after 10
    /// seconds. A tick sounds for each shown value from 5 down to 0, six in all. isNoTime is set
    /// when the loop ends, before the callback runs with 0.
    /// </summary>
    private IEnumerator LabelCountdownDelay(Text uiText, string text, int seconds, System.Action<int> secondEvent)
    {
        uiText.text = string.Empty;
        while (seconds > 0)
        {
            seconds = Mathf.Max(0, seconds - 1);

            uiText.text = string.Format(text, seconds);
            if (seconds <= 5)
            {
                GameAudioPlayer.PlayCountDown(1f);
            }
            yield return new WaitForSeconds(1f);
        }
        isNoTime = true;
        uiText.text = string.Empty;

        if (secondEvent != null)
        {
            secondEvent(seconds);
            secondEvent = null;
        }
    }

    public void UpdateMyIdentity()
    {
        foreach (var item in playerClickButtonList)
        {
            item.Value.HideRole(SettingManager.IsHideIdentity);
        }
    }

    private void OnBtn_settingClick(PointerEventData obj)
    {
        SettingUI.SetActive(true);
    }

    public void AddMessage(String message)
    {
        MessageHistory.AddHistory(message);
    }

    public static void ShowUI()
    {
        CALVADOR.GUIManager.Instance.LoadUI<RoomUI>("RoomUI");
    }
    /// <summary>
    /// A box uid of -1 marks an empty seat and gets blank details. A seated uid without a known
    /// profile keeps whatever the box already shows.
    /// </summary>
    void UpdateIDCards()
    {
        foreach (var item in playerClickButtonList)
        {
            int uid = item.Value.uid;
            if (uid != -1)
            {
                int sex = -1;
                if (remotePlayerInfoList.ContainsKey(uid))
                {
                    sex = remotePlayerInfoList[uid].sex;
                    item.Value.SetPlayerSex(sex);
                    item.Value.setPlayerName(remotePlayerInfoList[uid].name);
                }
            }
            else
            {
                item.Value.SetPlayerSex(-1);
                item.Value.setPlayerName(string.Empty);
            }
        }
    }
}
