/*
 * Report dialog for another player: the player picks one of six reasons (the sixth unlocks a
 * free-text field) and confirms. ShowUI sets the static target uid and name before the dialog is
 * created, because Awake reads the name. OnBtn_OK refuses self-reports and repeat reports from the
 * same room, then sends the report. When the report succeeds, InformSucceed prompts and records
 * the room in DataPool.Instance.Inform.
 */
using UnityEngine;
using CALVADOR;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InformFriendUI :UIBase
{
    Transform Text_PlayerName;
    Transform But_Close;
    Transform But_OK;
    Transform Input_Reason;
    /// <summary>
    /// Static so ShowUI can set it before the instance exists; a second ShowUI replaces the target
    /// of any dialog already open.
    /// </summary>
    static int mUid;
    /// <summary>
    /// Starts at 0 and stays 0 if no reason toggle is clicked before OK.
    /// </summary>
    int mReasonID;
    Transform Tog_reason1;
    Transform Tog_reason2;
    Transform Tog_reason3;
    Transform Tog_reason4;
    Transform Tog_reason5;
    Transform Tog_reason6;
    static string mName;
    /// <summary>
    /// Static and taken from the parent in Awake, so InformSucceed can read the room id without an
    /// instance; the dialog must be created under an object that has a RoomUI component.
    /// </summary>
    static RoomUI roomUI;
    void Awake()
    {
        Text_PlayerName = transform.Find("Text_PlayerName");
        Text_PlayerName.SetText(mName);
        But_Close = transform.Find("But_Close");
        But_OK = transform.Find("Btn_Lists/But_OK");
        // Keeps the Transform of the input field's Image; the reason handlers turn that Image's
        // raycastTarget on or off to allow or block typing.
        Input_Reason = transform.Find("Input_Reason").GetOrAdd<InputField>().GetOrAdd<Image>().transform;
        Tog_reason1 = transform.Find("InformFriend/Tog_reason1");
        Tog_reason2 = transform.Find("InformFriend/Tog_reason2");
        Tog_reason3 = transform.Find("InformFriend/Tog_reason3");
        Tog_reason4 = transform.Find("InformFriend/Tog_reason4");
        Tog_reason5 = transform.Find("InformFriend/Tog_reason5");
        Tog_reason6 = transform.Find("InformFriend/Tog_reason6");
        roomUI = transform.parent.GetComponent<RoomUI>();
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        But_OK.GetOrAdd<Button>().onClick.AddListener(OnBtn_OK);
        But_Close.GetOrAdd<Button>().onClick.AddListener(OnClose);
        Tog_reason1.GetOrAdd<uEventListener>().PointerClicked += OnTog_reason1;
        Tog_reason2.GetOrAdd<uEventListener>().PointerClicked += OnTog_reason2;
        Tog_reason3.GetOrAdd<uEventListener>().PointerClicked += OnTog_reason3;
        Tog_reason4.GetOrAdd<uEventListener>().PointerClicked += OnTog_reason4;
        Tog_reason5.GetOrAdd<uEventListener>().PointerClicked += OnTog_reason5;
        Tog_reason6.GetOrAdd<uEventListener>().PointerClicked += OnTog_reason6;
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        But_OK.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_OK);
        But_Close.GetOrAdd<Button>().onClick.RemoveListener(OnClose);
        Tog_reason1.GetOrAdd<uEventListener>().PointerClicked -= OnTog_reason1;
        Tog_reason2.GetOrAdd<uEventListener>().PointerClicked -= OnTog_reason2;
        Tog_reason3.GetOrAdd<uEventListener>().PointerClicked -= OnTog_reason3;
        Tog_reason4.GetOrAdd<uEventListener>().PointerClicked -= OnTog_reason4;
        Tog_reason5.GetOrAdd<uEventListener>().PointerClicked -= OnTog_reason5;
        Tog_reason6.GetOrAdd<uEventListener>().PointerClicked -= OnTog_reason6;
    }

    /// <summary>
    /// Reasons 1 to 5 lock the text field and clear any typed text, so only reason 6 is sent with
    /// custom text.
    /// </summary>
    void OnTog_reason1(PointerEventData data)
    {
        mReasonID = 1;
        Input_Reason.GetComponent<Image>().raycastTarget = false;
        Input_Reason.GetComponent<InputField>().text = string.Empty;
    }
    void OnTog_reason2(PointerEventData data)
    {
        mReasonID = 2;
        Input_Reason.GetComponent<Image>().raycastTarget = false;
        Input_Reason.GetComponent<InputField>().text = string.Empty;
    }
    void OnTog_reason3(PointerEventData data)
    {
        mReasonID = 3;
        Input_Reason.GetComponent<Image>().raycastTarget = false;
        Input_Reason.GetComponent<InputField>().text = string.Empty;
    }
    void OnTog_reason4(PointerEventData data)
    {
        mReasonID = 4;
        Input_Reason.GetComponent<Image>().raycastTarget = false;
        Input_Reason.GetComponent<InputField>().text = string.Empty;
    }
    void OnTog_reason5(PointerEventData data)
    {
        mReasonID = 5;
        Input_Reason.GetComponent<Image>().raycastTarget = false;
        Input_Reason.GetComponent<InputField>().text = string.Empty;
    }
    void OnTog_reason6(PointerEventData data)
    {
        mReasonID = 6;
        // Makes the text field clickable for a custom reason, and any earlier text is kept.
        Input_Reason.GetComponent<Image>().raycastTarget = true;
    }

    void OnBtn_OK()
    {
        // The text is read whatever reason is chosen; for reasons 1 to 5 the handlers have already
        // cleared it.
        string reason = Input_Reason.GetComponent<InputField>().text;
        if (mUid == DataPool.Instance.LocalUID)
        {
            MessageBox.Prompt(L10N.Localize("不能举报自己"),3);
            return;
        }
        // Looks up the target in a map of reported uid to the room id at report time; the keys are
        // unique, so the loop stops at the first match.
        foreach (var item in DataPool.Instance.Inform)
        {
            if (item.Key == mUid)
            {
                //举报过的玩家的ID作为KEY 举报时所在房间的id作为value
                if ( item.Value == roomUI.mRoomInfo.baseInfo.roomId)
                {
                    MessageBox.Prompt(L10N.Localize("您已举报该玩家"), 3);
                    return;
                }
                break;
            }
        }
        
        // DataPool.Instance.Inform is not updated here; it changes only when InformSucceed runs.
        GameBackend.RequestInformFriend(mUid, mReasonID,reason);
    }

    void OnClose()
    {
        Destroy(this.gameObject);
    }

    public static void InformSucceed()
    {
        MessageBox.Prompt(L10N.Localize("您已举报玩家"  + mName + ",\n我们会在收到举报后的3个工作日内进行核实"), 3);
        // Overwrites any earlier room for this uid, so the check in OnBtn_OK always compares with
        // the latest reported room.
        DataPool.Instance.Inform[mUid] = roomUI.mRoomInfo.baseInfo.roomId;
    }

    public static void ShowUI(int _uid,string _name)
    {
        mUid = _uid;
        mName = _name;
        GUIManager.Instance.ShowChildUI<InformFriendUI>("InformFriendUI", null);
    }

}
