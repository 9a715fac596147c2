/*
 * One row of the friend search list, showing a player's name, online state and level; its add
 * button asks the backend to add that player. InitItem stores the data and draws the row. The
 * button listener exists only while the row is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FindFriendItem : MonoBehaviour
{
    private Transform headPic;
    private Transform fName;
    private Transform lineState;
    private Transform level;
    private Transform addFriendBtn;

    public protocol.v2.FriendData friendData;

    private void Awake()
    {
        headPic = transform.Find("HeadPic");
        fName = transform.Find("Name");
        lineState = transform.Find("LineState");
        level = transform.Find("Level");
        addFriendBtn = transform.Find("AddFriendBtn");
    }

    public void InitItem(protocol.v2.FriendData friendData)
    {
        this.friendData = friendData;
        SetUI();
    }
    void SetUI()
    {
        fName.SetText(friendData.name);
        // A non-empty nowSid counts as online. Child 0 of lineState is the online marker and child
        // 1 the offline one.
        bool online = !string.IsNullOrEmpty(friendData.nowSid);
        lineState.GetChild(0).SetActive(online);
        lineState.GetChild(1).SetActive(!online);
        level.SetText("Lv" + friendData.level);
    }
    // Use this for initialization
    void Start()
    {

    }

    void OnAddFriend()
    {
        GameBackend.RequestAddFriend(friendData.uid);
    }

    void OnEnable()
    {
        addFriendBtn.GetOrAdd<Button>().onClick.AddListener(OnAddFriend);
    }

    void OnDisable()
    {
        addFriendBtn.GetOrAdd<Button>().onClick.RemoveListener(OnAddFriend);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
