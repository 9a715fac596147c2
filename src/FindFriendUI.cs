/*
 * Friend search screen built on a ListView. InitUI shows the friend list cached in DataPool, or
 * asks the backend for friends when that list is empty. A name search goes to the backend, and its
 * result arrives through findFriendByNameDataAction and replaces the shown list. Clicking a row
 * opens FriendInformationUI for that player and requests fuller data, and the close button pops
 * this screen, which ShowUI pushed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CALVADOR;

public class FindFriendUI : UIBase
{
    private ListView view;
    private Transform item;
    private Transform findBtn;
    private Transform inputName;
    private Transform closeBtn;

    private List<protocol.v2.FriendData> friends = new List<protocol.v2.FriendData>();

    private void Awake()
    {
        view = transform.Find("listView/Comp_grid").GetOrAdd<ListView>();
        item = transform.Find("Item");
        findBtn = transform.Find("FindFriend");
        inputName = transform.Find("InputField").GetOrAdd<InputField>().transform;
        closeBtn = transform.Find("CloseBtn");
    }

    protected override void InitUI()
    {
        base.InitUI();
        if (DataPool.Instance.friendList.Count > 0)
        {
            friends = DataPool.Instance.friendList;
            InitList();
        }
        else
        {
            GameBackend.RequestGetFriends();
        }
    }

    void InitList()
    {
        view.InitListView(friends, SetFriendItem);
    }

    /// <summary>
    /// Row callback passed to InitListView. arg2 is cast to FriendData, so the list must hold only
    /// FriendData entries.
    /// </summary>
    void SetFriendItem(GameObject arg1, object arg2)
    {
        protocol.v2.FriendData friendData = (protocol.v2.FriendData)arg2;
        FindFriendItem findItem = arg1.GetOrAdd<FindFriendItem>();
        findItem.InitItem(friendData);

        arg1.GetOrAdd<uEventListener>().Reset().PointerClicked += OnClickItem;
    }

    void OnClickItem(UnityEngine.EventSystems.PointerEventData obj)
    {
        // pointerPress is the clicked row, whose FindFriendItem holds the data from its last
        // InitItem.
        FindFriendItem findItem = obj.pointerPress.GetOrAdd<FindFriendItem>();
        FriendInformationUI.ShowUI(findItem.friendData);
        GameBackend.RequestGetFriendData(findItem.friendData.uid);
    }

    void OnFindFriend()
    {
        GameBackend.RequestFindFriendByName(inputName.GetOrAdd<InputField>().text);
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        GameBackend.findFriendByNameDataAction += OnGetFriendsList;
        findBtn.GetOrAdd<Button>().onClick.AddListener(OnFindFriend);
        closeBtn.GetOrAdd<Button>().onClick.AddListener(OnClose);
    }

    void OnClose()
    {
        GUIManager.Instance.PopUI();
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        GameBackend.findFriendByNameDataAction -= OnGetFriendsList;
        findBtn.GetOrAdd<Button>().onClick.RemoveListener(OnFindFriend);
        closeBtn.GetOrAdd<Button>().onClick.RemoveListener(OnClose);
    }

    /// <summary>
    /// Replaces the shown list with the search result, and InitList rebuilds the view from it.
    /// </summary>
    void OnGetFriendsList(List<protocol.v2.FriendData> friends)
    {
        this.friends = friends;
        InitList();
    }

    public static void ShowUI()
    {
        GUIManager.Instance.PushUI<FindFriendUI>("FindFriendUI");
    }
}
