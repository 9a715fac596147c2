/*
 * A popup for one player that lets the local player mark a guessed camp with three toggles and
 * report each change through a callback. It also has buttons to view the player's information, add
 * them as a friend, or kick them. ShowUI sets the uid, the clicked PlayerClickButton, the starting
 * job, the kick flag and the callback. InitUI sets the toggles to match the starting job. On the
 * first Update, either the add-friend or the kick button is shown. Clicking the panel root
 * deselects the player button and destroys the panel.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using protocol.v2;
using CALVADOR;

public class NotesIdentityUI : UIBase
{
    /// <summary>狼人</summary>
    private Transform Toggle_Lang;
    /// <summary>村民</summary>
    private Transform Toggle_Ming;
    /// <summary>神</summary>
    private Transform Toggle_Shen;
    /// <summary>查看玩家个人信息</summary>
    private Transform Btn_Information;
    /// <summary>按钮-添加好友</summary>
    private Transform Btn_AddFriend;
    //踢出按钮
    private Transform Btn_KickPlayer;
    /// <summary>玩家按钮</summary>
    private PlayerClickButton mPlayerBtn;
    /// <summary>初始化UI</summary>
    private bool mInit;
    //是否是踢出玩家
    private bool mKickPlayer;

    private int uid;
    private Action<Job> NotesJobAction;

    /// <summary>
    /// Holds the current mark; Job.None means no toggle is on.
    /// </summary>
    private Job selectedJob;

    private void Awake()
    {
        Toggle_Lang = transform.Find("Comp_Window/Toggles/Toggle_Lang");
        Toggle_Ming = transform.Find("Comp_Window/Toggles/Toggle_Ming");
        Toggle_Shen = transform.Find("Comp_Window/Toggles/Toggle_Shen");
        Btn_Information = transform.Find("Comp_Window/Buttons/Btn_Information");
        Btn_AddFriend = transform.Find("Comp_Window/Buttons/Btn_AddFriend");
        Btn_KickPlayer = transform.Find("Comp_Window/Buttons/Btn_KickPlayer");
        // Resetting both flags lets the first Update apply the kick flag that ShowUI sets after
        // the panel is created.
        mInit = false;
        mKickPlayer = false;
    }

    protected override void InitUI()
    {
        base.InitUI();
        // Each of the four handled jobs turns on at most one toggle; any other Job value leaves
        // the toggles as they are.
        switch (selectedJob)
        {
            case Job.None:
                Toggle_Lang.GetOrAdd<Toggle>().isOn = false;
                Toggle_Ming.GetOrAdd<Toggle>().isOn = false;
                Toggle_Shen.GetOrAdd<Toggle>().isOn = false;
                break;
            // Job.GOOD is shown by Toggle_Shen.
            case Job.GOOD:
                Toggle_Lang.GetOrAdd<Toggle>().isOn = false;
                Toggle_Ming.GetOrAdd<Toggle>().isOn = false;
                Toggle_Shen.GetOrAdd<Toggle>().isOn = true;
                break;
            case Job.WEREWOLF:
                Toggle_Lang.GetOrAdd<Toggle>().isOn = true;
                Toggle_Ming.GetOrAdd<Toggle>().isOn = false;
                Toggle_Shen.GetOrAdd<Toggle>().isOn = false;
                break;
            case Job.CIVILIAN:
                Toggle_Lang.GetOrAdd<Toggle>().isOn = false;
                Toggle_Ming.GetOrAdd<Toggle>().isOn = true;
                Toggle_Shen.GetOrAdd<Toggle>().isOn = false;
                break;
        }
    }

    /// <summary>
    /// Turning a toggle on takes over the mark; turning it off clears the mark only if this toggle
    /// owned it. For example, if switching from Lang to Ming fires Ming on first, selectedJob
    /// becomes CIVILIAN and Lang off leaves it unchanged. If Lang off fires first, None is
    /// reported, then CIVILIAN. Either way the mark ends on CIVILIAN.
    /// </summary>
    private void OnToggle_ShenValueChanged(bool arg0)
    {
        if (arg0)
        {
            selectedJob = Job.GOOD;
            NotesJobAction?.Invoke(selectedJob);
        }
        else
        {
            if (selectedJob == Job.GOOD)
            {
                selectedJob = Job.None;
                NotesJobAction?.Invoke(selectedJob);
            }
        }
    }

    private void OnToggle_MingValueChanged(bool arg0)
    {
        if (arg0)
        {
            selectedJob = Job.CIVILIAN;
            NotesJobAction?.Invoke(selectedJob);
        }
        else
        {
            if (selectedJob == Job.CIVILIAN)
            {
                selectedJob = Job.None;
                NotesJobAction?.Invoke(selectedJob);
            }
        }
    }

    private void OnToggle_LangValueChanged(bool arg0)
    {
        if (arg0)
        {
            selectedJob = Job.WEREWOLF;
            NotesJobAction?.Invoke(selectedJob);
        }
        else
        {
            if (selectedJob == Job.WEREWOLF)
            {
                selectedJob = Job.None;
                NotesJobAction?.Invoke(selectedJob);
            }
        }
    }

    private void OnBtn_AddFriendClick()
    {      
             // The friend check runs first and stops with a prompt; after it, a uid of 0 sends no
             // request.
             if (DataPool.Instance.IsMyFriend(uid))
        {
            MessageBox.Prompt(L10N.Localize("对方已经是你好友，不需要重复添加"), 3);
            return;
        }
        if (uid != 0)
        {
            GameBackend.RequestAddFriend(uid);
        }   
            
        
    }

    private void OnBtn_Btn_KickPlayerClick()
    {
        // The request carries both the local player's uid and the target uid.
        GameBackend.RequestKickPlayer(DataPool.Instance.LocalUID,uid);
    }

    /// <summary>
    /// This runs the button setup only once; a true kick flag shows only the kick button, and false
    /// shows only add-friend.
    /// </summary>
    public override void Update()
    {
        if (!mInit)
        {
            Btn_AddFriend.SetActive(!mKickPlayer);
            Btn_KickPlayer.SetActive(mKickPlayer);
            mInit = true;
        }
    }
    private void OnBtn_InformationClick()
    {
        StrangerInformation.ShowUI(uid);
    }

    /// <summary>
    /// mPlayerBtn must have been set by ShowUI, because it is deselected before the panel is
    /// destroyed.
    /// </summary>
    private void OnCloseUI(PointerEventData obj)
    {
        mPlayerBtn.SetImageSelected(false);
        Destroy(gameObject);
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        Toggle_Lang.GetOrAdd<Toggle>().onValueChanged.AddListener(OnToggle_LangValueChanged);
        Toggle_Ming.GetOrAdd<Toggle>().onValueChanged.AddListener(OnToggle_MingValueChanged);
        Toggle_Shen.GetOrAdd<Toggle>().onValueChanged.AddListener(OnToggle_ShenValueChanged);
        Btn_Information.GetOrAdd<Button>().onClick.AddListener(OnBtn_InformationClick);
        Btn_AddFriend.GetOrAdd<Button>().onClick.AddListener(OnBtn_AddFriendClick);
        Btn_KickPlayer.GetOrAdd<Button>().onClick.AddListener(OnBtn_Btn_KickPlayerClick);
        // The root listener closes the panel on a click that reaches it.
        transform.GetOrAdd<uEventListener>().PointerClicked += OnCloseUI;
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        Toggle_Lang.GetOrAdd<Toggle>().onValueChanged.RemoveListener(OnToggle_LangValueChanged);
        Toggle_Ming.GetOrAdd<Toggle>().onValueChanged.RemoveListener(OnToggle_MingValueChanged);
        Toggle_Shen.GetOrAdd<Toggle>().onValueChanged.RemoveListener(OnToggle_ShenValueChanged);
        Btn_Information.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_InformationClick);
        Btn_AddFriend.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_AddFriendClick);
        Btn_KickPlayer.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_Btn_KickPlayerClick);
        transform.GetOrAdd<uEventListener>().PointerClicked -= OnCloseUI;
    }

    /// <summary>
    /// These fields are set in the creation callback, which is why the button visibility waits for
    /// Update instead of Awake.
    /// </summary>
    public static void ShowUI(PlayerClickButton _btn, int uid,Job startJob, bool _kickPlayer ,Action<Job> NotesJobAction)
    {
        GUIManager.Instance.ShowChildUI<NotesIdentityUI>("NotesIdentityUI", script =>
        {
            script.NotesJobAction = NotesJobAction;
            script.uid = uid;
            script.mPlayerBtn = _btn;
            script.selectedJob = startJob;
            script.mKickPlayer = _kickPlayer;
        });
    }
} 
