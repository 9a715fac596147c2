/*
 * Drives the main hall screen. Awake caches child controls and stores this object in a static
 * Instance. SetUIMode switches the diamond, lottery and notice controls on isIosCheck. InitUI sets
 * the game state to the hall and fills in level, experience, name, win rate, diamonds and the
 * level lock from DataPool. OnAddListener and OnRemoveListener subscribe and unsubscribe, as
 * matching pairs, the click handlers and the GameBackend events. The handlers open other screens
 * or send backend requests. The static Instance and Img_diamond let UpdateUI and OnMoneyUpdate run
 * without a reference to the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

public class MainUI : UIBase
{
    //CompTopUI
    #region 控件
    Transform Img_Lvl;          //等级
    Transform Img_HeadPic;      //头像
    /// <summary>
    /// This is static so the static OnMoneyUpdate can reach it. Each Awake overwrites it, so it
    /// points at the most recently woken MainUI.
    /// </summary>
    static Transform Img_diamond;     //钻石
    Transform Lbl_name;         //昵称
    Transform Lbl_win;          //胜率
    Transform Btn_Setting;      //设置
    Transform Btn_JoinRoom;     //加入房间
    Transform Btn_GreenHand;    //新手引导
    Transform Btn_MasterHand;   //专家引导
    Transform Btn_6renju;       //6人局
    Transform Btn_9renju;       //9人局
    Transform Btn_Information;      //个人信息展示
    //CompbottonUI
    Transform Btn_Tutorial;     //新手指引
    Transform Btn_CreateTeam;   //创建房间

    Transform Btn_AddDiamond;   //增加钻石
    Transform Btn_Rank;         //排行榜
    Transform Btn_Friends;      //好友
    Transform Tex_MyInfo;
    //CompCenter
    Transform Img_Score;
    Transform Img_Information;     //竞技按钮
    InputField teamIdInput;    //房间号码

    Transform Ima_Lock;

    Transform lotteryBtn;
    #endregion
    #region MonoBehaviour Event
    /// <summary>
    /// Set in Awake and read by UpdateUI. It stays null until some MainUI has woken, and later
    /// instances replace earlier ones.
    /// </summary>
    static MainUI Instance;

    private Transform Btn_Notice;

    void Awake()
    {
        Instance = this;
        Lbl_name = transform.Find("Comp_topUI/Lbl_name");
        Img_Lvl = transform.Find("Comp_topUI/Img_Lvl");
        Lbl_win= transform.Find("Comp_topUI/Lbl_win/Text");
        Img_HeadPic = transform.Find("Comp_topUI/Img_HeadPic/head");
		Img_diamond=transform.Find("Comp_topUI/Img_diamond");
        Img_Information = transform.Find("Comp_topUI/Image/Img_Information");
        Btn_Information= transform.Find("Comp_topUI/Btn_Information");
		Btn_Setting = transform.Find("Comp_topUI/Btn_Setting");
		Btn_JoinRoom = transform.Find("Comp_topUI/Btn_JoinRoom");
		Btn_GreenHand = transform.Find("Comp_Center/Btn_GreenHand");
		Btn_MasterHand = transform.Find("Comp_Center/Btn_MasterHand");
		Btn_6renju = transform.Find("Comp_Center/Btn_MasterHand/Btn_6renju");
		Btn_9renju = transform.Find("Comp_Center/Btn_MasterHand/Btn_9renju");
		Btn_Tutorial = transform.Find("Comp_BottonUI/Btn_Tutorial");
		Btn_CreateTeam = transform.Find("Comp_BottonUI/Btn_CreateTeam");
        Btn_Rank = transform.Find("Comp_BottonUI/Btn_Rank");
        Tex_MyInfo = transform.Find("Comp_BottonUI/Btn_Rank/Text");
        Img_Score = transform.Find("Comp_BottonUI/Btn_Rank/Image");
        Btn_Friends = transform.Find("Comp_BottonUI/Btn_Friends");
		Btn_AddDiamond = transform.Find("Comp_topUI/Img_diamond/Btn_AddDiamond");
		Img_Information = transform.Find("Comp_topUI/Image/Img_Information");		
		// The room-number input sits inside the join-room control, not at the screen root.
		teamIdInput = Btn_JoinRoom.Find("Comp_InputRoomID").GetOrAdd<InputField>();
        Debug.Log(DataPool.Instance.platformHeadUrl);
        Ima_Lock= transform.Find("Ima_Lock");
        lotteryBtn = transform.Find("Comp_topUI/Lottery_Btn");
        Btn_Notice = transform.Find("Comp_topUI/Btn_Notice");
	}
    #endregion
    protected override void SetUIMode()
    {
        base.SetUIMode();
        //===================
        Btn_MasterHand.SetActive(true);
        // The iOS-check flag hides the diamond display, lottery button and notice button together.
        // Any other state shows all three.
        if (DataPool.Instance.isIosCheck)
        {
            Img_diamond.SetActive(false);
            lotteryBtn.gameObject.SetActive(false);
            Btn_Notice.SetActive(false);
        }
        else
        {
            Img_diamond.SetActive(true);
            lotteryBtn.gameObject.SetActive(true);
            Btn_Notice.SetActive(true);
        }
    }

    /// <summary>
    /// This only re-runs InitUI on the stored instance. Listeners are not registered again.
    /// </summary>
    public static void UpdateUI()
    {
        Instance.InitUI();
    }
    protected override void InitUI()
    {
        base.InitUI();
        // Each refresh of this screen resets the global game state to InTheHall.
        GameMode.gameState = GameState.InTheHall;
        Img_Lvl.Find("Lvl/Text").SetText(UtilRankUI.GetChengHaoByLev(DataPool.Instance.localPlayer.level));
        // If the player's level has no LevelConfig entry, the slider and its text are left as they
        // were.
        if (ConfigManager.LevelConfig.ContainsKey(DataPool.Instance.localPlayer.level))
        {
            LevelConfig.LevelItem levelConfig = ConfigManager.LevelConfig[DataPool.Instance.localPlayer.level];
            float expSpan = levelConfig.maxExp - levelConfig.minExp;
            // The fill is exp divided by the level's exp range, with no minExp subtracted. For
            // example, minExp 100, maxExp 300 and exp 150 give 150 / 200 = 0.75, while the text
            // shows "150/300".
            Img_Lvl.Find("Slider").GetOrAdd<Slider>().value = DataPool.Instance.localPlayer.exp / expSpan;
            Img_Lvl.Find("Slider/Text").SetText(DataPool.Instance.localPlayer.exp.ToString() + "/" + levelConfig.maxExp);
        }
        Lbl_name.SetText(DataPool.Instance.localPlayer.name);
        float wintime = DataPool.Instance.localPlayer.totalWinTimes;
        // Clamping the divisor to at least 1 means a player with no games shows 0% instead of
        // dividing by zero.
        float winAll = Mathf.Max(DataPool.Instance.localPlayer.totalTimes, 1);
        float win = wintime / winAll;
        float percent = win * 100;
        // The percentage is truncated, not rounded. For example, 2 wins in 3 games gives 66.66…,
        // which shows as 66. The format string is localized before the number is inserted.
        Lbl_win.SetText(string.Format(L10N.Localize("胜率：{0}%"), (int)percent));
        Img_diamond.Find("Lbl_diamondNum").SetText(DataPool.Instance.localPlayer.money.ToString()) ;

        SetHeadPic();
        // Only the iOS-check case changes these two objects. Otherwise they keep their scene
        // state.
        if (DataPool.Instance.isIosCheck)
        {
            Tex_MyInfo.SetActive(true);
            Img_Score.SetActive(false);
        }

        // The lock covers the screen only outside iOS-check mode and only for levels below 2.
        // Clicking it shows the unlock prompt.
        if (!DataPool.Instance.isIosCheck && DataPool.Instance.localPlayer.level < 2)
        {
            Ima_Lock.SetActive(true);
        }
        else
        {
            Ima_Lock.SetActive(false);
        }
    }

    /// <summary>
    /// This is static so it can subscribe to GameBackend.attribChange. It refreshes only the diamond
    /// count, not the rest of the screen.
    /// </summary>
    public static void OnMoneyUpdate()
    {
        Img_diamond.Find("Lbl_diamondNum").SetText(DataPool.Instance.localPlayer.money.ToString());

    }
    void SetHeadPic()
    {
        Img_HeadPic.GetOrAdd<HeadPicShow_C>().ShowHeadPic(DataPool.Instance.localPlayer,null);
    }
    /// <summary>
    /// Every subscription here has a matching removal in OnRemoveListener, and new ones need the
    /// same. GameBackend events are static, so a handler left subscribed keeps calling into this
    /// screen after it is removed. Hall music starts here and is paused on removal.
    /// </summary>
    protected override void OnAddListener()
    {
        GameAudioPlayer.PlayDating();
        Btn_CreateTeam.GetOrAdd<uEventListener>().PointerClicked += OnBtn_CreateRoomClick;
        Btn_Tutorial.GetOrAdd<uEventListener>().PointerClicked += OnBtn_TutorialCLick;
        Btn_AddDiamond.GetOrAdd<uEventListener>().PointerClicked += OnBtn_ShopCLick;
        Btn_Rank.GetOrAdd<uEventListener>().PointerClicked += OnBtn_RankCLick;
        Btn_Friends.GetOrAdd<uEventListener>().PointerClicked += OnBtn_FriendsClick;
        // The head picture and both information controls all open the same personal-information
        // view.
        Img_HeadPic.GetOrAdd<uEventListener>().PointerClicked += OnShowMyInformation;
        Btn_Information.GetOrAdd<uEventListener>().PointerClicked += OnShowMyInformation;
        Img_Information.GetOrAdd<uEventListener>().PointerClicked += OnShowMyInformation;
        Btn_GreenHand.GetOrAdd<uEventListener>().PointerClicked += OnBtn_GreenHandClick;
        Btn_6renju.GetOrAdd<uEventListener>().PointerClicked += OnBtn_GreenHandClick6;
        Btn_9renju.GetOrAdd<uEventListener>().PointerClicked += OnBtn_GreenHandClick9;
        // The static OnMoneyUpdate is subscribed, so money changes update the diamond label
        // through the static Img_diamond.
        GameBackend.attribChange += OnMoneyUpdate;
        Btn_Setting.GetOrAdd<Button>().onClick.AddListener(OnBtn_Setting);
        Btn_JoinRoom.Find("Btn_Join").GetOrAdd<Button>().onClick.AddListener(OnBtn_JoinTeamClick);
        lotteryBtn.GetOrAdd<Button>().onClick.AddListener(lotteryOnClick);
        GameBackend.changeNameAction += OnChangeName;
        GameBackend.ChangeHeadAction += OnChangeHeadAction;
        Ima_Lock.GetOrAdd<uEventListener>().PointerClicked += OnIma_Lock;
        Btn_Notice.GetOrAdd<Button>().onClick.AddListener(OnNotice);
    }

    private void lotteryOnClick()
    {
        GameBackend.LotteryUI_Request(true);
    }

    private void OnIma_Lock(UnityEngine.EventSystems.PointerEventData obj)
    {
        MessageBox.Prompt("等级达到2后开启");
    }

    private void OnChangeHeadAction(protocol.v2.changeHeadUrlAnswer obj)
    {
        // Only an answer with state 0 redraws the head picture. Any other state leaves the old
        // picture.
        if (obj.state == 0)
        {
            SetHeadPic();
        }
    }

    private void OnChangeName(protocol.v2.ChangeNameAnswer obj)
    {
        // The name label takes the name from the answer, not from DataPool, and only when state is
        // 0.
        if (obj.state == 0)
        {
            Lbl_name.SetText(obj.name);
        }
    }

    private void OnBtn_ShopCLick(UnityEngine.EventSystems.PointerEventData obj)
    {
        BuyDiamondUI.ShowUI();
    }

    private void OnBtn_TutorialCLick(UnityEngine.EventSystems.PointerEventData obj)
    {
        NoviceGuideUI.ShowUI();
    }
    protected override void OnRemoveListener()
    {
        GameAudioPlayer.PauseBackgroundMusic();
        Btn_CreateTeam.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_CreateRoomClick;
        Btn_Tutorial.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_TutorialCLick;
        Btn_AddDiamond.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_ShopCLick;
        Btn_Rank.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_RankCLick;
        Btn_Friends.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_FriendsClick;
        Img_HeadPic.GetOrAdd<uEventListener>().PointerClicked -= OnShowMyInformation;
        Btn_Information.GetOrAdd<uEventListener>().PointerClicked -= OnShowMyInformation;
        Img_Information.GetOrAdd<uEventListener>().PointerClicked -= OnShowMyInformation;
        Btn_GreenHand.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_GreenHandClick;
        Btn_6renju.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_GreenHandClick6;
        Btn_9renju.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_GreenHandClick9;
        Btn_Setting.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_Setting);
        Btn_JoinRoom.Find("Btn_Join").GetOrAdd<Button>().onClick.RemoveListener(OnBtn_JoinTeamClick);
        lotteryBtn.GetOrAdd<Button>().onClick.RemoveListener(lotteryOnClick);
        GameBackend.changeNameAction -= OnChangeName;
        GameBackend.ChangeHeadAction -= OnChangeHeadAction;
        Ima_Lock.GetOrAdd<uEventListener>().PointerClicked -= OnIma_Lock;
        GameBackend.attribChange -= OnMoneyUpdate;
        Btn_Notice.GetOrAdd<Button>().onClick.RemoveListener(OnNotice);
    }

    private void OnNotice()
    {
        GongGaoUI.ShowUI();
    }

    void OnShowMyInformation(UnityEngine.EventSystems.PointerEventData obj)
    {
        MyInformationUI.ShowUI(true);
    }
    void OnBtn_RankCLick(UnityEngine.EventSystems.PointerEventData obj)
    {
        // In iOS-check mode the rank button opens MyInformationUI with false instead of the level
        // ranking. In both cases the top list is requested with argument 1.
        if (DataPool.Instance.isIosCheck)
        {
            MyInformationUI.ShowUI(false);

        }
        else
        {
            RankUINew.ShowUI(RankeType.Level);
        }
        GameBackend.RequestGetTop(1);
    }
    void OnBtn_GreenHandClick(UnityEngine.EventSystems.PointerEventData obj)
    {
        // PlayerMode is set before the request so the selected room size is already in DataPool
        // when the backend answers.
        renshuju(protocol.v2.CreateTeamType.RoomType_Twelve);
        GameBackend.RequestQuickJoinGame(DataPool.Instance.localPlayer.uid, protocol.v2.CreateTeamType.RoomType_Twelve);
    }
    void OnBtn_GreenHandClick6(UnityEngine.EventSystems.PointerEventData obj)
    {
        renshuju(protocol.v2.CreateTeamType.RoomType_Six);
        // In the six-player case, isGuidance opens GreenhandUI instead of sending the quick-join
        // request. PlayerMode is still set to six either way.
        if (DataPool.Instance.isGuidance)
        {
            GreenhandUI.ShowUI();
        }
        else
        {
            GameBackend.RequestQuickJoinGame(DataPool.Instance.localPlayer.uid, protocol.v2.CreateTeamType.RoomType_Six);
        }
    }
    void OnBtn_GreenHandClick9(UnityEngine.EventSystems.PointerEventData obj)
    {
        renshuju(protocol.v2.CreateTeamType.RoomType_Nine);
        GameBackend.RequestQuickJoinGame(DataPool.Instance.localPlayer.uid, protocol.v2.CreateTeamType.RoomType_Nine);
    }
    /// <summary>
    /// Stores the chosen room type in DataPool as the player's current mode.
    /// </summary>
    private void renshuju(protocol.v2.CreateTeamType renshu)
    {
        DataPool.Instance.PlayerMode = renshu;

    }

   

    void OnBtn_JoinTeamClick()
    {

        // Input shorter than 2 characters is rejected, and so is text that is not a number in int
        // range.
        int teamId;
        // Worked cases: "5" gives the too-short prompt. "12a" gives the not-found prompt with a
        // second argument of 3. "1234" calls TryJoinTeam(1234).
        if (teamIdInput.text.Length<2)
        {
            MessageBox.Prompt(L10N.Localize("房间号过短"));
        }
        else if (!int.TryParse(teamIdInput.text, out teamId))
        {
            MessageBox.Prompt(L10N.Localize("房间号不存在"), 3);
        }
        else
        {
            GameBackend.TryJoinTeam(teamId);
        }

    }
    void OnBtn_Setting()
    {
        SystemSettingUI.ShowUI();
    }

    private void OnBtn_ShareClick1()
    {
        // The share call runs inside the capture callback, so it receives the saved path and image
        // data only after the capture finishes.
        ScreenCapturing.StartGetCapture((pathName, data) =>
        {
            ShareManager.ShareImageSelfChoes(SharePlatformType.Wechat, "title", "分享内容", pathName, data);
        });
    }
    void OnBtn_FriendsClick(UnityEngine.EventSystems.PointerEventData obj)
    {
        FriendUI.ShowNormalUI();
    }
    void OnBtn_CreateRoomClick(UnityEngine.EventSystems.PointerEventData obj)
    {
        CreateRoom.Createfj();
    }
    public static void ShowUI()
    {
        // This uses LoadUI, where the other screens here use child-UI loading.
        GUIManager.Instance.LoadUI<MainUI>("MainUI", null);
    }
}
