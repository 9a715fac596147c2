/*
 * Shows the friend window, which has two tabs: friends and incoming friend applications. Opening
 * the window requests the friend list from the backend. Backend events then rebuild the shared
 * ListView from DataPool.Instance.friendList or applyFriendList. SetFriendItem and
 * SetApplyFriendItem configure each row and attach buttons whose uEventListener parameter the
 * click handlers cast back. The apply rows carry a FriendData and the friend rows carry an int
 * uid. ShowInvitationUI sets isInvitation, which replaces each friend row's delete button with a
 * team-invite button. type records the active tab, and selectUid keeps the highlighted row across
 * rebuilds.
 */
using protocol.v2;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CALVADOR;

/// <summary>
/// 好友系统UI
/// </summary>
public class FriendUI : UIBase
{
    /// <summary>
    /// Identifies which tab, and so which DataPool list, the ListView is showing.
    /// </summary>
    public enum Type
    {
        Apply,
        Friend
    }
    /// <summary>
    /// 是否是邀请加入
    /// </summary>
    private bool isInvitation = false;

    private ListView view;
    private Transform item;
    private Transform closeBtn;
    private Transform Lvl_OnlineCount;
    private Transform Btn_Friend;
    private Transform Btn_ApplyFriend;

    /// <summary>
    /// 好友最大数量
    /// </summary>
    public int friendMaxNumber = 100;

    /// <summary>
    /// 选中条目uid
    /// </summary>
    public int selectUid;
    /// <summary>
    /// OnClickItem clears this row's highlight before highlighting a newly clicked row.
    /// </summary>
    public FriendItem selectItem = null;

    /// <summary>
    /// Starts on the Friend tab, which matches InitFriendList switching the Friend toggle on.
    /// </summary>
    private Type type = Type.Friend;

    public FriendUI()
    {

    }

    void Awake()
    {
        // These paths must match the prefab's hierarchy; Transform.Find returns null for a missing
        // child.
        view = transform.Find("listView/Comp_grid").GetOrAdd<ListView>();
        item = transform.Find("Item");
        closeBtn = transform.Find("CloseBtn");
        Lvl_OnlineCount = transform.Find("Lvl_OnlineCount");
        Btn_Friend = transform.Find("Toggles/Btn_Friend");
        Btn_ApplyFriend = transform.Find("Toggles/Btn_ApplyFriend");
    }

    protected override void InitUI()
    {
        base.InitUI();

        // The list is filled only when GetFriendsAction fires OnGetFriendsList.
        GameBackend.RequestGetFriends();
    }

    private void InitFriendList()
    {
        // Setting isOn raises onValueChanged when the value changes. OnFriendClick and
        // OnApplyFriendClick ignore the call when type already matches, so this does not trigger a
        // second rebuild.
        Btn_Friend.GetOrAdd<Toggle>().isOn = true;
        Btn_ApplyFriend.GetOrAdd<Toggle>().isOn = false;
        SetOnlineCount();
        view.InitListView(DataPool.Instance.friendList, SetFriendItem);
    }

    void InitApplyList()
    {
        Btn_Friend.GetOrAdd<Toggle>().isOn = false;
        Btn_ApplyFriend.GetOrAdd<Toggle>().isOn = true;
        SetOnlineCount();
        view.InitListView(DataPool.Instance.applyFriendList, SetApplyFriendItem);
    }

    private void SetApplyFriendItem(GameObject arg1, object arg2)
    {
        var friendData = (FriendData)arg2;
        // The row is highlighted when its uid equals selectUid, so the selection survives the list
        // being rebuilt.
        arg1.GetOrAdd<FriendItem>().InitItem(friendData, selectUid == friendData.uid);
        arg1.GetOrAdd<uEventListener>().Reset().PointerClicked += OnClickItem;

        //显示申请状态
        arg1.transform.Find("LineState").SetActive(false);

        //删除按钮
        arg1.transform.Find("Btn_Delete").SetActive(false);

        //邀请按钮
        arg1.transform.Find("Btn_Invited").SetActive(false);

        arg1.transform.Find("Btn_Agree").SetActive(true);
        // Both agree and disagree carry the whole FriendData, which their handlers cast back; the
        // delete and invite buttons carry an int uid instead.
        arg1.transform.Find("Btn_Agree").GetOrAdd<uEventListener>().parameter = friendData;
        arg1.transform.Find("Btn_Agree").GetOrAdd<uEventListener>().Reset().PointerClicked += OnBtn_Agree;

        arg1.transform.Find("Btn_Disagree").SetActive(true);
        arg1.transform.Find("Btn_Disagree").GetOrAdd<uEventListener>().parameter = friendData;
        arg1.transform.Find("Btn_Disagree").GetOrAdd<uEventListener>().Reset().PointerClicked += OnBtn_Disagree;
    }

    private void SetFriendItem(GameObject arg1, object arg2)
    {
        var it = (FriendData)arg2;
        // The same selectUid comparison as in the apply rows keeps the highlight after a rebuild.
        arg1.GetOrAdd<FriendItem>().InitItem(it, selectUid == it.uid);
        arg1.GetOrAdd<FriendItem>().PointerClicked += OnClickItem;

        //显示申请状态
        arg1.transform.Find("LineState").SetActive(true);

        //申请按钮
        arg1.transform.Find("Btn_Agree").SetActive(false);

        //删除申请按钮
        arg1.transform.Find("Btn_Disagree").SetActive(false);

        //删除按钮
        arg1.transform.Find("Btn_Delete").SetActive(!isInvitation);
        // OnBtn_DeleteClick casts this parameter back to int.
        arg1.transform.Find("Btn_Delete").GetOrAdd<uEventListener>().parameter = it.uid;
        arg1.transform.Find("Btn_Delete").GetOrAdd<uEventListener>().Reset().PointerClicked += OnBtn_DeleteClick;

        //邀请状态
        if (isInvitation)
        {
            // In the hall, a friend already in DataPool's team list gets a disabled "已邀请" button,
            // and anyone else gets an enabled "邀请". In a room the button is always enabled. In any
            // other state, the text and interactable flag keep whatever values they had.
            if (GameMode.gameState == GameState.InTheHall)
            {
                //查看玩家是否已经在队伍中
                var player = DataPool.Instance.team.teamList.Find((it2) =>
                {
                    return it2.uid == it.uid;
                });                
                if (player != null)
                {
                    arg1.transform.Find("Btn_Invited").Find("Text").SetText("已邀请");
                    arg1.transform.Find("Btn_Invited").GetOrAdd<Button>().interactable = false;
                }
                else
                {
                    arg1.transform.Find("Btn_Invited").Find("Text").SetText("邀请");
                    arg1.transform.Find("Btn_Invited").GetOrAdd<Button>().interactable = true;
                }
            }
            else if (GameMode.gameState == GameState.InTheRoom)
            {
                arg1.transform.Find("Btn_Invited").Find("Text").SetText("邀请");
                arg1.transform.Find("Btn_Invited").GetOrAdd<Button>().interactable = true;
            }
        }
        // Outside invitation mode the invite button is hidden entirely.
        arg1.transform.Find("Btn_Invited").SetActive(isInvitation);
        // This runs after the state branch above. The button stays clickable only when the branch
        // allowed it and the friend has a nowSid (is online).
        arg1.transform.Find("Btn_Invited").GetOrAdd<Button>().interactable &= !string.IsNullOrEmpty(it.nowSid);
        // OnBtn_InvitedClick casts this parameter back to int before sending the invite.
        arg1.transform.Find("Btn_Invited").GetOrAdd<uEventListener>().parameter = it.uid;
        arg1.transform.Find("Btn_Invited").GetOrAdd<uEventListener>().Reset().PointerClicked += OnBtn_InvitedClick;
    }

    private void OnBtn_Agree(PointerEventData obj)
    {
        var friendData = (FriendData)obj.pointerPress.GetOrAdd<uEventListener>().parameter;
        // The applicant is removed through DataPool and also by a uid search, so an entry that
        // matches by uid is dropped even if it is a different object.
        DataPool.Instance.TryRemoveApplyFriend(friendData);
        GameBackend.RequestHandleAddFriend(friendData.uid, true);
        var it_Remove = DataPool.Instance.applyFriendList.Find((it) =>
        {
            return it.uid == friendData.uid;
        });
        if (it_Remove != null)
        {
            DataPool.Instance.applyFriendList.Remove(it_Remove);
        }
        // The apply tab is rebuilt locally at once; it does not wait for the server's reply.
        InitApplyList();
    }

    private void OnBtn_Disagree(PointerEventData obj)
    {
        var friendData = (FriendData)obj.pointerPress.GetOrAdd<uEventListener>().parameter;
        DataPool.Instance.TryRemoveApplyFriend(friendData);
        GameBackend.RequestHandleAddFriend(friendData.uid, false);
        var it_Remove = DataPool.Instance.applyFriendList.Find((it) =>
        {
            return it.uid == friendData.uid;
        });
        if (it_Remove != null)
            DataPool.Instance.applyFriendList.Remove(it_Remove);
        InitApplyList();
    }

    /// <summary>
    /// 点击邀请按钮事件
    /// </summary>
    private void OnBtn_InvitedClick(PointerEventData obj)
    {
        var gameObject = obj.pointerPress;
        // Disabling and relabelling the button right away blocks repeat invites until the row is
        // rebuilt.
        gameObject.GetOrAdd<Button>().interactable = false;
        gameObject.transform.Find("Text").SetText(L10N.Localize("已邀请"));
        var uid = (int)obj.pointerPress.GetOrAdd<uEventListener>().parameter;
        GameBackend.RequestInviteJoinTeam(uid);
    }

    /// <summary>
    /// 点击删除按钮事件
    /// </summary>
    private void OnBtn_DeleteClick(PointerEventData obj)
    {
        var friendUid = (int)obj.pointerPress.GetOrAdd<uEventListener>().parameter;
        // The list is not touched here; the row disappears only when a backend event such as
        // UpdateFriendListEvent rebuilds it.
        GameBackend.RequestDeleteFriend(friendUid);
    }

    /// <summary>
    /// 点击了某个条目显示玩家简略信息
    /// </summary>
    private void OnClickItem(PointerEventData obj)
    {
        var it = obj.pointerPress.GetOrAdd<FriendItem>();
        // A Unity object tests false when it is null or destroyed, so the first click skips
        // clearing a previous row.
        if (selectItem)
        {
            selectItem.Selected(false);
        }
        it.Selected(true);
        selectItem = it;
        // The uid is stored so that SetFriendItem and SetApplyFriendItem can highlight the same
        // friend after a rebuild.
        selectUid = it.friendData.uid;
    }

    /// <summary>
    /// 好友上下线事件
    /// </summary>
    private void OnPlayerOnlineChangeNotify(FriendData obj)
    {
        SetOnlineCount();
    }

    private void SetOnlineCount()
    {
        var list = DataPool.Instance.friendList.FindAll((it) =>
        {
            // Online means a non-empty nowSid, the same test FriendInformationUI uses.
            return !string.IsNullOrEmpty(it.nowSid);
        });
        Lvl_OnlineCount.SetText(list.Count.ToString());
    }

    private void OnUpdateList()
    {
        // Only the Friend tab is rebuilt on this event; an open Apply tab is left unchanged.
        if (type == Type.Friend)
        {
            InitFriendList();
        }
        else if (type == Type.Apply)
        {

        }
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        GameBackend.GetApplyFriendsAction += OnGetApplyFriends;
        GameBackend.GetFriendsAction += OnGetFriendsList;
        closeBtn.GetOrAdd<Button>().onClick.AddListener(OnClose);
        GameBackend.PlayerOnlineChangeNotifyAction += OnPlayerOnlineChangeNotify;
        GameBackend.UpdateFriendListEvent += OnUpdateList;
        Btn_ApplyFriend.GetOrAdd<Toggle>().onValueChanged.AddListener(OnApplyFriendClick);
        Btn_Friend.GetOrAdd<Toggle>().onValueChanged.AddListener(OnFriendClick);
    }

    private void OnFriendClick(bool isOn)
    {
        // The type check stops re-entry when InitFriendList sets the toggles itself, and it
        // ignores the toggle being switched off.
        if (isOn && type != Type.Friend)
        {
            type = Type.Friend;
            InitFriendList();
        }
    }

    private void OnApplyFriendClick(bool isOn)
    {
        if (isOn && type != Type.Apply)
        {
            type = Type.Apply;
            // The cached applyFriendList is shown immediately; OnGetApplyFriends rebuilds the tab
            // when the fresh list arrives.
            GameBackend.RequestGetApplyFriends();
            InitApplyList();
        }
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        GameBackend.GetApplyFriendsAction -= OnGetApplyFriends;
        GameBackend.GetFriendsAction -= OnGetFriendsList;
        closeBtn.GetOrAdd<Button>().onClick.RemoveListener(OnClose);
        GameBackend.PlayerOnlineChangeNotifyAction -= OnPlayerOnlineChangeNotify;
        GameBackend.UpdateFriendListEvent -= OnUpdateList;
    }

    private void OnGetApplyFriends(List<FriendData> obj)
    {
        // Rebuilds from DataPool.Instance.applyFriendList.
        InitApplyList();
    }

    private void OnClose()
    {
        Destroy(gameObject);
    }

    private void OnGetFriendsList()
    {
        InitFriendList();
    }

    public static void ShowNormalUI()
    {
        ShowUI();
    }
    public static void ShowInvitationUI()
    {
        ShowUI(true);
    }
    /// <summary>
    /// Both public entry points end here, and the callback sets isInvitation on the created script.
    /// </summary>
    private static void ShowUI(bool isInvitation = false)
    {
        GUIManager.Instance.ShowChildUI<FriendUI>("FriendUI", script => { script.isInvitation = isInvitation; });
    }
}
