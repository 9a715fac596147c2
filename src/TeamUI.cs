/*
 * Team lobby panel. Awake looks up child transforms by path, InitUI joins a voice channel named by
 * seq and fills the header, and OnAddListener wires the buttons and the GameBackend notifications;
 * OnRemoveListener removes them and leaves the channel. InitListView rebuilds the player grid from
 * DataPool.Instance.team.teamList on init and on each join, exit or matching-exit notification.
 * SetItem stores each member in its slot's uEventListener.parameter, and the speak-state and click
 * handlers read it back to match a uid. Push-to-talk sends FreeSpeechStart/FreeSpeechEnd and opens
 * or closes the microphone, with two flags covering a mic callback that arrives after release.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using CALVADOR;
using protocol.v2;
using UnityEngine.EventSystems;



public class TeamUI : UIBase
{
    Transform Lbl_name;
    Transform Toggle_JingJi;
    Transform Toggle_YuLe;
    Transform listView;          
    Transform Comp_item;        

    Transform Btn_Matching;      
    Transform Btn_Exit;          
    Transform Btn_Share;         
    Transform Btn_CancleAlgorithm;
    Transform Btn_Friend;

    Transform Btn_pressAndSpeak;
    Transform Ima_pressAndSpeak;

    //模式图标
    Transform Ima_yuyanjia;
    Transform Ima_nvwu;
    Transform Ima_lieren;
    Transform Ima_baichi;

    Transform Text_renshu;
    Transform Text_langshu;

    /// <summary>
    /// speaking is true only while the microphone is actually open; isNeedMicUp is true while the
    /// talk button is held down. Together they let a late AMGMicUp callback close the mic again.
    /// </summary>
    bool speaking = false;
    bool isNeedMicUp = false;
    TeamType teamType;
    public enum TeamType
    {
        JingJi = 0,
        WuLe,
    }
    Transform Text_RoomName;

    /// <summary>
    /// Transform.Find returns null when a path is missing, so renaming a node in the prefab breaks
    /// every handler that uses these fields.
    /// </summary>
    void Awake()
    {
        Lbl_name = transform.Find("Comp_topUI/Lbl_name");
        Toggle_JingJi = transform.Find("Comp_topUI/Toggle_JingJi");
        Toggle_YuLe = transform.Find("Comp_topUI/Toggle_YuLe");
        listView = transform.Find("Comp_Center/listView");
        Comp_item = transform.Find("Comp_Center/Comp_item");
        Btn_Matching = transform.Find("Comp_BottonUI/List_Btn/Btn_Matching");
        Btn_Exit = transform.Find("Comp_topUI/Btn_Exit");
        Btn_Share = transform.Find("Comp_BottonUI/List_Btn/Btn_Share");
        Btn_Friend = transform.Find("Comp_BottonUI/List_Btn/Btn_Friend");
        Btn_CancleAlgorithm = transform.Find("Comp_BottonUI/List_Btn/Btn_CancleAlgorithm");

        Btn_pressAndSpeak = transform.Find("Comp_BottonUI/Btn_pressAndSpeak");
        Ima_pressAndSpeak = transform.Find("Ima_pressAndSpeak");

        Ima_yuyanjia = transform.Find("Comp_topUI/Cards/Ima_yuyanjia");
        Ima_nvwu = transform.Find("Comp_topUI/Cards/Ima_nvwu");
        Ima_lieren = transform.Find("Comp_topUI/Cards/Ima_lieren");
        Ima_baichi = transform.Find("Comp_topUI/Cards/Ima_baichi");

        Text_renshu = transform.Find("Comp_topUI/Cards/pingmin/Text");
        Text_langshu = transform.Find("Comp_topUI/Cards/lang/Text");
        Text_RoomName = transform.Find("Comp_topUI/Text_RoomName");

    }

    protected override void SetUIMode()
    {
        base.SetUIMode();
        // The share button is hidden whenever isIosCheck is set and shown otherwise.
        if ( DataPool.Instance.isIosCheck)
        {
            Btn_Share.SetActive(false);
        }else
        {
            Btn_Share.SetActive(true);
        }
    }

    /// <summary>
    /// Voice channel name: TeamId 1024 gives "Team_1024". It reads DataPool.Instance.team without a
    /// null check, so team must already be set when InitUI calls it.
    /// </summary>
    public string seq
    {
        get
        {
            return "Team_" + DataPool.Instance.team.TeamId;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        
        // This join pairs with AMGLeaveChannel in OnRemoveListener.
        AMGVoice.GetInstance().AMGJoinChannel(seq);
        if (DataPool.Instance.team != null && DataPool.Instance.team.teamList.Count >0)
        {
            // The first teamList entry names the room. Names longer than 3 characters are cut:
            // "Alexander" becomes "Ale...", while "Bob" stays as it is.
            string name = DataPool.Instance.team.teamList.First().name;
            if(name.Length>3)
            {
               name= name.Substring(0, 3) + "...";
            }
           
            string teamName = string.Format(L10N.Localize("{0}  {1}的房间"),DataPool.Instance.team.TeamId, name);
            TransformExtension.SetText(Lbl_name, teamName);
        }
        TransformExtension.SetActive(Btn_Friend, DataPool.Instance.team.isOwner);
        Toggle _toggle = Toggle_YuLe.GetOrAdd<Toggle>();
        if (_toggle != null)
        { _toggle.isOn = true; }

        InitListView();
       

    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        Toggle_JingJi.GetOrAdd<Toggle>().onValueChanged.AddListener(OnToggle_JingJiClick);
        Toggle_YuLe.GetOrAdd<Toggle>().onValueChanged.AddListener(OnToggle_YuLeClick);
        Btn_Exit.GetOrAdd<uEventListener>().PointerClicked += OnBtn_ExitClick;
        Btn_Matching.GetOrAdd<uEventListener>().PointerClicked += OnBtn_MatchingClick;
        Btn_Share.GetOrAdd<uEventListener>().PointerClicked += OnBtn_ShareClick;
        Btn_Friend.GetOrAdd<uEventListener>().PointerClicked += OnBtn_FriendClick;
        Btn_pressAndSpeak.GetOrAdd<uEventListener>().PointerDown += OnBtn_pressAndSpeakPointDown;
        Btn_pressAndSpeak.GetOrAdd<uEventListener>().PointerUp += OnBtn_pressAndSpeakPointUp; 
        // GameBackend events are reached through the type name. Each += here needs its matching -=
        // in OnRemoveListener, or the handlers keep firing after the panel is gone.
        GameBackend.ExitTeamNotifyAction += OnExitTeamNotify;
        GameBackend.JoinTeamNotifyAction += OnJoinTeamNotify;
        GameBackend.ExitAlgorithmNotifyAction += OnExitAlgorithmNotify;
        GameBackend.EnterAlgorithmNotifyAction += OnEnterAlgorithmNotify;
        GameBackend.playerExecNotifyEvent += OnplayerExecNotifyEvent;
        GameBackend.playerEndSpeakNotifyEvent += OnplayerEndSpeakNotifyEvent;

    }


    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        Toggle_JingJi.GetOrAdd<Toggle>().onValueChanged.RemoveListener(OnToggle_JingJiClick);
        Toggle_YuLe.GetOrAdd<Toggle>().onValueChanged.RemoveListener(OnToggle_YuLeClick);
        Btn_Exit.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_ExitClick;
        Btn_Matching.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_MatchingClick;
        Btn_Share.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_ShareClick;
        Btn_Friend.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_FriendClick;
        Btn_pressAndSpeak.GetOrAdd<uEventListener>().PointerDown -= OnBtn_pressAndSpeakPointDown;
        Btn_pressAndSpeak.GetOrAdd<uEventListener>().PointerUp -= OnBtn_pressAndSpeakPointUp;
        GameBackend.ExitTeamNotifyAction -= OnExitTeamNotify;
        GameBackend.JoinTeamNotifyAction -= OnJoinTeamNotify;
        GameBackend.ExitAlgorithmNotifyAction -= OnExitAlgorithmNotify;
        GameBackend.EnterAlgorithmNotifyAction -= OnEnterAlgorithmNotify;
        GameBackend.playerExecNotifyEvent -= OnplayerExecNotifyEvent;
        GameBackend.playerEndSpeakNotifyEvent -= OnplayerEndSpeakNotifyEvent;
        AMGVoice.GetInstance().AMGLeaveChannel();
    }
    /// <summary>
    /// Scans the grid slots for the one whose stored player has the notified uid and stops at the
    /// first match.
    /// </summary>
    void OnplayerExecNotifyEvent(PlayerExecNotify obj)
    {
        foreach (Transform item in listView.Find("Comp_grid"))
        {
            SynopsisPlayerInfo playerinfo = (SynopsisPlayerInfo)item.GetOrAdd<uEventListener>().parameter;
            if (obj.uid == playerinfo.uid)
            {
                // Only FreeSpeechStart shows the indicator; any other exec type for that uid hides
                // it.
                if (obj.type == (int)PlayerExecType.FreeSpeechStart)
                {
                    OnSpeakState(item, true);
                }
                else
                {
                    OnSpeakState(item, false);
                }
                break;
            }
        }
    }

    void OnplayerEndSpeakNotifyEvent(PlayerEndSpeakNotify obj)
    {
        foreach (Transform item in listView.Find("Comp_grid"))
        {
            SynopsisPlayerInfo playerinfo = (SynopsisPlayerInfo)item.GetOrAdd<uEventListener>().parameter;
            if (obj.uid == playerinfo.uid)
            {
                OnSpeakState(item, false);
                break;
            }
        }
    }
    void OnSpeakState(Transform item, bool show)
    {
        Transform speakstate = item.Find("speakstate");
        TransformExtension.SetActive(speakstate, show);
    }
    /// <summary>
    /// Sends the start request and shows the talk image at once. The mic opens later, in the
    /// AMGMicUp callback.
    /// </summary>
    void OnBtn_pressAndSpeakPointDown(PointerEventData obj)
    {
        isNeedMicUp = true;
        GameBackend.PlayerExecRequest(PlayerExecType.FreeSpeechStart, 0);
        TransformExtension.SetActive(Ima_pressAndSpeak, true);
        AMGVoice.GetInstance().AMGMicUp((micUp) =>
        {
            if (micUp)
            {
                //更改状态，防重入
                speaking = true;
                // Trace: press sets isNeedMicUp true; release before the callback sets it false
                // and skips AMGMicDown because speaking is still false; the callback then sets
                // speaking, sees the flag false and closes the mic. This keeps the mic from
                // staying open.
                if (isNeedMicUp == false)
                {//松开说话还没回调，结束说话
                    speaking = false;
                    AMGVoice.GetInstance().AMGMicDown();
                }
            }
        });
    }
    void OnBtn_pressAndSpeakPointUp(PointerEventData obj)
    {
        isNeedMicUp = false;
        TransformExtension.SetActive(Ima_pressAndSpeak, false);
        GameBackend.PlayerExecRequest(PlayerExecType.FreeSpeechEnd, 0);
        // If the callback has not arrived yet, speaking is false here, and the callback itself
        // closes the mic.
        if (speaking)
        {
            AMGVoice.GetInstance().AMGMicDown();
            speaking = false;
        }
    }
    /// <summary>
    /// While matching, nobody can exit. Only the owner gets the cancel button.
    /// </summary>
    void OnEnterAlgorithmNotify()
    {
        TransformExtension.SetActive(Btn_Exit, false);
        if (DataPool.Instance.team.isOwner)
        {
            TransformExtension.SetActive(Btn_CancleAlgorithm, true);
        }
    }
    /// <summary>
    /// Restores the exit button and rebuilds the grid, since membership may have changed during
    /// matching.
    /// </summary>
    void OnExitAlgorithmNotify(ExitAlgorithmNotify obj)
    { 
        TransformExtension.SetActive(Btn_Exit, true);
        TransformExtension.SetActive(Btn_CancleAlgorithm, false);
        InitListView();
    }
    void OnJoinTeamNotify(SynopsisPlayerInfo obj)
    {
        InitListView();
    }
  
    void OnExitTeamNotify(SynopsisPlayerInfo obj)
    {
        InitListView();
    }
    /// <summary>
    /// The Friend and Matching buttons are shown only to the owner. Slots are cleared first, then
    /// member i fills grid child i, so the grid needs at least as many children as teamList has
    /// entries, or GetChild throws.
    /// </summary>
    void InitListView()
    {
        TransformExtension.SetActive(Btn_Friend, DataPool.Instance.team.isOwner);
        TransformExtension.SetActive(Btn_Matching, DataPool.Instance.team.isOwner);
        int index = 0;
        CleanItem();
        foreach (var item in DataPool.Instance.team.teamList)
        {
            SetItem(item, index);
            index++;
        }
       
    }
    /// <summary>
    /// Each mode sets both counters to the same number: six → 2, nine → 3, twelve → 4. Six hides
    /// Ima_baichi and Ima_nvwu, nine hides Ima_baichi. Nothing here turns them back on, and any
    /// other PlayerMode leaves the labels unchanged.
    /// </summary>
    void OnEnable()
    {
        if (DataPool.Instance.PlayerMode == CreateTeamType.SixPlayer)
        {
            Text_RoomName.gameObject.GetOrAdd<Text>().text = "6人屠城局";
            Text_renshu.gameObject.GetOrAdd<Text>().text = "X " + 2.ToString();
            Text_langshu.gameObject.GetOrAdd<Text>().text = "X " + 2.ToString();
            
            Ima_baichi.gameObject.SetActive(false);
            Ima_nvwu.gameObject.SetActive(false);
        }
        if (DataPool.Instance.PlayerMode == CreateTeamType.NinePlayer)
        {
            Text_RoomName.gameObject.GetOrAdd<Text>().text = "9人屠城局";

            Text_renshu.gameObject.GetOrAdd<Text>().text = "X " + 3.ToString();
            Text_langshu.gameObject.GetOrAdd<Text>().text = "X " + 3.ToString();

            Ima_baichi.gameObject.SetActive(false);
        }
        if (DataPool.Instance.PlayerMode == CreateTeamType.TwelvePlayer)
        {
            Text_RoomName.gameObject.GetOrAdd<Text>().text = "12人屠边局";

            Text_renshu.gameObject.GetOrAdd<Text>().text = "X " + 4.ToString();
            Text_langshu.gameObject.GetOrAdd<Text>().text = "X " + 4.ToString();
        }
    }
    void CleanItem()
    {
        foreach (Transform item in listView.Find("Comp_grid"))
        {
            // Slot names must parse as integers or int.Parse throws. Example: slots named 1 to 12
            // with a mode count of 9 hide slots 10 to 12. No slot is reactivated here.
            if (int.Parse(item.name)> DataPool.Instance.GetModePlayerCnt())
            {
                item.gameObject.SetActive(false);
            }
            item.Find("Comp_HeadPic/Mask").GetOrAdd<HeadPicShow_C>().Clean();
            item.Find("Comp_name/Lbl_name").SetText(string.Empty);
            item.Find("Comp_Lvl/Lbl_lvl").SetText(string.Empty);
            item.GetOrAdd<uEventListener>().Reset();
        }
    }

    /// <summary>
    /// The parameter stored here is what OnplayerExecNotifyEvent, OnplayerEndSpeakNotifyEvent and
    /// OnLookInformation cast back to SynopsisPlayerInfo.
    /// </summary>
    void SetItem(SynopsisPlayerInfo info,int index)
    {
        Transform item = listView.Find("Comp_grid").GetChild(index);
        item.Find("Comp_HeadPic/Mask").GetOrAdd<HeadPicShow_C>().ShowHeadPic(info.uid, info.portrait);
        item.Find("Comp_name/Lbl_name").SetText(info.name);
        item.Find("Comp_Lvl/Lbl_lvl").SetText(info.level.ToString());
        item.GetOrAdd<uEventListener>().Reset();
        item.GetOrAdd<uEventListener>().PointerClicked += OnLookInformation;
        item.GetOrAdd<uEventListener>().parameter = info;
    }

    void OnLookInformation(PointerEventData obj)
    {
        // pointerPress is the slot that received the press, so its stored parameter identifies the
        // clicked member.
        var info = (SynopsisPlayerInfo)obj.pointerPress.GetOrAdd<uEventListener>().parameter;

        if(DataPool.Instance.IsSelf(info.uid))
        {
            MyInformationUI.ShowUI(false);
            return;
        }
        StrangerInformation.ShowUI(info.uid);
    }

    void OnToggle_JingJiClick(bool obj)
    {
        // Only the switch-on event changes teamType; switching off is ignored.
        if(obj)
        {
            teamType = TeamType.JingJi;
        }
    }
    void OnToggle_YuLeClick(bool obj)
    {
        if (obj)
        {
            teamType = TeamType.WuLe;
        }
    }
    void OnBtn_SpeakClick(PointerEventData obj)
    {

    }
    void OnBtn_ShareClick(PointerEventData obj)
    {
        string title = string.Format(L10N.Localize("王者狼人杀，美女主播带你飞！房号:{0}"), DataPool.Instance.team.TeamId);
        ShareManager.ShareWebPageSelfChoes(SharePlatformType.Wechat, title, " ");
    }
    void OnBtn_MatchingClick(PointerEventData obj)
    {
        GameBackend.RequestEnterAlgorithm(DataPool.Instance.PlayerMode);
    }
    void OnBtn_FriendClick(PointerEventData obj)
    {
        FriendUI.ShowInvitationUI();
    }
    void OnBtn_ExitClick(PointerEventData obj)
    {
        GameBackend.RequestExitTeam();
        // Resetting PlayerMode to Error also means OnEnable matches no mode until it is set again.
        DataPool.Instance.PlayerMode = CreateTeamType.Error;
    }
    public static void ShowUI()
    {
        GUIManager.Instance.LoadUI<TeamUI>("TeamUI");
    }
}
