/*
 * Friend list row showing name, level, age, sex, online state and head picture, plus a selection
 * marker. Clicks on the row or on the head picture are passed on through PointerClicked, with
 * pointerPress set to this row. While enabled, it listens for online-state changes and redraws
 * itself when a notice is about its own friend.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class FriendItem : MonoBehaviour {
    protected Transform headPic;
    protected Transform fName;
    protected Transform selected;
    protected Transform lineState;
    protected Transform level;
    private Transform Ima_man;
    private Transform Ima_woman;
    private Transform Text_Age;

    public  protocol.v2.FriendData friendData;
    protected bool isSelectItem;

    /// <summary>
    /// Cleared on every InitItem, so an owner must subscribe after binding the row.
    /// </summary>
    public System.Action<UnityEngine.EventSystems.PointerEventData> PointerClicked;

    protected virtual void Awake()
    {
        headPic = transform.Find("HeadPic/HeadPicShow_C");
        fName = transform.Find("Name");
        selected = transform.Find("Selected");
        lineState = transform.Find("LineState");
        level = transform.Find("Level/Text");
        Ima_man = transform.Find("Sex/Ima_man");
        Ima_woman = transform.Find("Sex/Ima_woman");
        Text_Age = transform.Find("Sex/Text_Age");
    }

    public void InitItem(protocol.v2.FriendData friendData, bool isSelect = false)
    {
        // Dropping old subscribers stops a reused row from calling the handlers of its previous
        // binding.
        PointerClicked = null;
        this.friendData = friendData;
        isSelectItem = isSelect;
        SetItem();
    }

    protected virtual void SetItem()
    {
        fName.SetText(friendData.name);
        selected.SetActive(isSelectItem);
        bool online = !string.IsNullOrEmpty(friendData.nowSid);
        lineState.GetChild(0).SetActive(online);
        lineState.GetChild(1).SetActive(!online);
        // Only the number is shown, without the "Lv" prefix used by FindFriendItem.
        level.SetText(friendData.level.ToString());

        headPic.GetOrAdd<HeadPicShow_C>().ShowHeadPic(friendData, null);

        headPic.GetOrAdd<ClickAndLookInformation>().AddListener(friendData);
        headPic.GetOrAdd<ClickAndLookInformation>().PointerClicked += OnClick;


        Text_Age.SetText(friendData.age.ToString());

        // A sex value of 0 shows the woman icon, and any other value shows the man icon.
        if (friendData.sex == 0)
        {
            Ima_woman.SetActive(true);
            Ima_man.SetActive(false);
        }
        else
        {
            Ima_woman.SetActive(false);
            Ima_man.SetActive(true);
        }
        
    }

    /// <summary>
    /// Changes only the marker; the rest of the row is not redrawn.
    /// </summary>
    public void Selected(bool isSelected)
    {
        isSelectItem = isSelected;
        selected.SetActive(isSelectItem);
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnClick(UnityEngine.EventSystems.PointerEventData data)
    {
        // With no subscriber the click is dropped. pointerPress is overwritten so subscribers get
        // this row even when the head picture was the part pressed.
        if (PointerClicked != null)
        {
            data.pointerPress = gameObject;
            PointerClicked(data);
        }
    }

    void OnEnable()
    {
        GameBackend.PlayerOnlineChangeNotifyAction += OnPlayerOnlineChangeNotify;
        transform.GetOrAdd<uEventListener>().Reset().PointerClicked += OnClick;
    }

    void OnDisable()
    {
        GameBackend.PlayerOnlineChangeNotifyAction -= OnPlayerOnlineChangeNotify;
        transform.GetOrAdd<uEventListener>().Reset(); 
    }

    /// <summary>
    /// Notices about other players are ignored. For this friend, the item is redrawn from the
    /// stored friendData, not from obj, and the current selection and click subscribers are kept.
    /// </summary>
    void OnPlayerOnlineChangeNotify(protocol.v2.FriendData obj)
    {
        if (obj.uid == friendData.uid)
        {
            SetItem();
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
