/*
 * Shows a popup for one player in a room: head picture, sex icon, name with rank title, and win
 * and loss counts. It also has buttons to add a friend, report, open details and, optionally,
 * kick. ShowUI opens it as a child UI and fills in uid, the clicked player button, the starting
 * job, the kick flag and a job callback. InitUI then reads that player's entry from the parent
 * RoomUI's remotePlayerInfoList and fills the widgets. Clicking the shade image deselects the
 * player button and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using protocol.v2;
using CALVADOR;
using UnityEngine.EventSystems;
using System;
public class NotesIdentity2UI : UIBase {
    Transform Btn_AddFriend;                        //征为好友按钮

    Transform Btn_KickPlayer;                       //踢除用户

    PlayerClickButton mPlayerBtn;

    bool mInit = false;

    /// <summary>
    /// Copied from ShowUI's flag; InitUI shows or hides the kick button with it.
    /// </summary>
    bool mKickPlayer = false;                       //  踢出玩家 开关

    int uid;

    Transform But_Inform;                     // 举报按钮


    Transform Btn_Information;                //详细信息按钮              

    Transform Text_LV;                         //称号

    Transform Text_Name;                        //  姓名

    System.Action<Job> NotesJobAction;
    private Job selectedJob;
    private Transform Text_win;
    private Transform Text_Lose;
    private Transform Text_WinLose;
    private Transform Ima_man;
    private Transform Ima_woman;
    private Transform Ima_Head;
    protected RoomUI roomUI;
    private RemotePlayerInfo info;
    private Transform Ima_yinying;

    void Awake()
    {
        Btn_AddFriend = transform.Find("Comp_Window/Buttons/Btn_AddFriend");
        Btn_KickPlayer = transform.Find("Comp_Window/Buttons/Btn_KickPlayer");
       
        But_Inform = transform.Find("But_Lists/But_Inform");
        Btn_Information = transform.Find("But_Lists/Btn_Information");
        Text_LV = transform.Find("NameAndLV/Ima_LV/Text_LV");
        Text_Name = transform.Find("NameAndLV/Text_Name");

        Text_win = transform.Find("Comp_Window/WinAndLose/Text_win");
        Text_Lose = transform.Find("Comp_Window/WinAndLose/Text_Lose");
        Text_WinLose= transform.Find("Comp_Window/WinAndLose/Text_WinLose");

        Ima_man = transform.Find("Sex/Ima_man");
        Ima_woman = transform.Find("Sex/Ima_woman");


        Ima_Head = transform.Find("Ima_Head");

        mInit = false;
        mKickPlayer = false;

        // Expects the popup to sit under a RoomUI, whose player list InitUI reads.
        roomUI = transform.parent.GetComponent<RoomUI>();
        Ima_yinying = transform.Find("Ima_yinying");
    }
    void OnEnable()
    {
    }  
    protected override void InitUI()
    {
        base.InitUI();

        // Needs uid to be set first, so ShowUI's setup callback must have run before this lookup.
        info = roomUI.remotePlayerInfoList[uid];
        Ima_Head.GetOrAdd<HeadPicShow_C>().ShowHeadPic(info);

        OnSex();
		NameAndLv();
		WinAndLose();
        Btn_KickPlayer.SetActive(mKickPlayer);
    }
    void WinAndLose()
    {
        int winNum = info.totalWinTimes;
        int loseNum = info.totalTimes-info.totalWinTimes;

        // Example: 3 wins out of 7 games gives 0.428571, which becomes 42.86 after rounding and
        // then "42%" after the int cast truncates it. Max with 1 makes a player with zero games
        // show 0% instead of dividing by zero.
        float winRate = (float)winNum / Mathf.Max(info.totalTimes, 1);

        float result = (float)Math.Round(winRate * 100, 2);

        string num = (int)result + "%";

        Text_win.SetText(winNum.ToString());

        Text_Lose.SetText(loseNum.ToString());

        Text_WinLose.SetText(num);
    }

    void NameAndLv()
    {
        Text_Name.SetText( info.name);
       
        Text_LV.SetText(UtilRankUI.GetChengHaoByLev(info.level));
    }

    void OnSex()
    {
        // Sex 0 shows the female icon; any other value shows the male icon.
        if(info.sex==0)
        {
            Ima_man.SetActive(false);
            Ima_woman.SetActive(true);
        }
        else
        {
            Ima_man.SetActive(true);
            Ima_woman.SetActive(false);
        }
    }
    void OnBtn_AddFriendClick()
    {
        // A player who is already a friend gets a three-second prompt; a uid of 0 sends nothing.
        if (DataPool.Instance.IsMyFriend(uid))
        {
            MessageBox.Prompt(L10N.Localize("对方已经是你好友，不需要重复添加"), 3f);
        }
        else if (uid != 0)
        {
            GameBackend.RequestAddFriend(uid);
        }
    }

    void OnBtn_Btn_KickPlayerClick()
    {
        // Sends the local player's UID together with the target's uid.
        GameBackend.RequestKickPlayer(DataPool.Instance.LocalUID, uid);
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();

        Btn_Information.GetOrAdd<Button>().onClick.AddListener(OnBtn_InformationClick);
        Btn_AddFriend.GetOrAdd<Button>().onClick.AddListener(OnBtn_AddFriendClick);
        Btn_KickPlayer.GetOrAdd<Button>().onClick.AddListener(OnBtn_Btn_KickPlayerClick);
		But_Inform.GetOrAdd<Button> ().onClick.AddListener (OnInform);
        // Clicking the shade behind the panel closes the popup; the handler is removed again in
        // OnRemoveListener.
        Ima_yinying.GetOrAdd<uEventListener>().PointerClicked += OnCloseUI;
    }
    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();

        Btn_Information.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_InformationClick);
        Btn_AddFriend.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_AddFriendClick);
        Btn_KickPlayer.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_Btn_KickPlayerClick);
		But_Inform.GetOrAdd<Button> ().onClick.RemoveListener (OnInform);

        Ima_yinying.GetOrAdd<uEventListener>().PointerClicked -= OnCloseUI;
    }
    void OnInform()
    {
        InformFriendUI.ShowUI(uid, info.name);
    }

    void OnBtn_InformationClick()
    {
        StrangerInformation.ShowUI(uid);
    }

    void OnCloseUI(PointerEventData obj)
    {
        // Clears the selection highlight on the player button that opened this popup before
        // destroying it.
        mPlayerBtn.SetImageSelected(false);
        Destroy(gameObject);
    }


    /// <summary>
    /// 在游戏界面打开
    /// </summary>
    /// <param name="_btn">点击的玩家按钮</param>
    /// <param name="uid">谁</param>
    /// <param name="startJob">打开那个的身份界面</param>
    /// <param name="_kickPlayer"></param>
    /// <param name="NotesJobAction"></param>
    public static void ShowUI(PlayerClickButton _btn, int uid, Job startJob, bool _kickPlayer, System.Action<Job> NotesJobAction)
    {
        // The callback fills the new instance's fields; _kickPlayer decides whether the kick
        // button appears.
        CALVADOR.GUIManager.Instance.ShowChildUI<NotesIdentity2UI>("NotesIdentity2UI", (script) =>
         {
             script.NotesJobAction = NotesJobAction;
             script.uid = uid;
             script.mPlayerBtn = _btn;
             script.selectedJob = startJob;
             script.mKickPlayer = _kickPlayer;
         });
    }
}
