/*
 * Runs the wolf team's night chat panel, with a push-to-talk button and Agree, Disagree, Knife,
 * Police and ShengTui buttons. Each of these buttons picks an action; tapping a seat number then
 * sends that action with the seat to the backend and logs a local history line. Backend exec
 * notices of the same five types become the same history lines for other players' actions.
 * OnAddListener and OnRemoveListener subscribe and unsubscribe the buttons, the seat children and
 * the backend event in pairs, and the teardown also closes a mic whose button is still held.
 */
using CALVADOR;
using UnityEngine;
using UnityEngine.EventSystems;

public class WolfTalkUI : RoomTipUI
{
    Transform Btn_Agree;
    Transform Btn_Knife;
    Transform Btn_Police;
    Transform Btn_ShengTui;
    Transform Btn_Disagree;
    Transform Btn_pressAndSpeak;
    Transform Com_TargetNumbers;

    RoomUI roomUI;

    /// <summary>
    /// A per-room key made of the room ID followed by _WolfTalk.
    /// </summary>
    public string seq
    {
        get
        {
            return RoomMode.roomID + "_WolfTalk";
        }
    }
    void Awake()
    {
        Btn_pressAndSpeak = transform.Find("Btn_pressAndSpeak");
        Btn_Agree = transform.Find("Comp_Image/Com_OperatioBehavior/Btn_Agree");
        Btn_Knife = transform.Find("Comp_Image/Com_OperatioBehavior/Btn_Knife");
        Btn_Police = transform.Find("Comp_Image/Com_OperatioBehavior/Btn_Police");
        Btn_ShengTui = transform.Find("Comp_Image/Com_OperatioBehavior/Btn_ShengTui");
        Btn_Disagree = transform.Find("Comp_Image/Com_OperatioBehavior/Btn_Disagree");
        Com_TargetNumbers = transform.Find("Comp_Image/Com_TargetNumbers");
    }


    protected override void InitUI()
    {
        base.InitUI();
    }
    /// <summary>
    /// Pressing starts push-to-talk: it shows the room's speaking icon, tells the backend that free
    /// speech started and asks for the mic, which answers in a callback.
    /// </summary>
    void OnBtn_pressAndSpeakPointDown(PointerEventData obj)
    {
        roomUI.Ima_Speak.SetActive(true);
        GameBackend.PlayerExecRequest(PlayerExecType.FreeSpeechStart, 0);

        isNeedMicUp = true;

        // The mic's answer may arrive after release. By then isNeedMicUp is already false, so a
        // mic that has just opened is closed at once instead of staying open.
        AMGVoice.GetInstance().AMGMicUp((bool micUp) => {

            if (micUp) {
                speaking = true;

                if (!isNeedMicUp) {
                    speaking = false;
					AMGVoice.GetInstance().AMGMicDown();
                }
            } 
        });

    }

    /// <summary>
    /// Release mirrors the press. Clearing isNeedMicUp lets a late mic callback close the mic, and
    /// the mic is closed here only if the callback has already opened it.
    /// </summary>
    void OnBtn_pressAndSpeakPointUp(PointerEventData obj)
    {
        roomUI.Ima_Speak.SetActive(false);
        GameBackend.PlayerExecRequest(PlayerExecType.FreeSpeechEnd, 0);

        isNeedMicUp = false;

        if (speaking) {
            AMGVoice.GetInstance().AMGMicDown();
            speaking = false;
        }
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        Btn_Agree.GetOrAdd<uEventListener>().PointerClicked += OnBtn_AgreeClick;
        Btn_Disagree.GetOrAdd<uEventListener>().PointerClicked += OnBtn_DisagreeClick;
        Btn_Knife.GetOrAdd<uEventListener>().PointerClicked += OnBtn_KnifeClick;
        Btn_Police.GetOrAdd<uEventListener>().PointerClicked += OnBtn_PoliceClick;
        Btn_ShengTui.GetOrAdd<uEventListener>().PointerClicked += OnBtn_ShengTuiClick;
        Btn_pressAndSpeak.GetOrAdd<uEventListener>().PointerDown += OnBtn_pressAndSpeakPointDown;
        Btn_pressAndSpeak.GetOrAdd<uEventListener>().PointerUp += OnBtn_pressAndSpeakPointUp;

        // Every child of Com_TargetNumbers is treated as a seat button: the prefab's, one a seat.
        Com_TargetNumbers.GetChild(roomUI.mRoomInfo.baseInfo.roomType - 1);
        foreach (Transform child in Com_TargetNumbers)
        {
            child.GetOrAdd<uEventListener>().PointerClicked += OnClickNumbers;
        }

        GameBackend.playerExecNotifyEvent += OnPlayerExecNotifyEvent;
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        Btn_Agree.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_AgreeClick;
        Btn_Disagree.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_DisagreeClick;
        Btn_Knife.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_KnifeClick;
        Btn_Police.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_PoliceClick;
        Btn_ShengTui.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_ShengTuiClick;
        Btn_pressAndSpeak.GetOrAdd<uEventListener>().PointerDown -= OnBtn_pressAndSpeakPointDown;
        Btn_pressAndSpeak.GetOrAdd<uEventListener>().PointerUp -= OnBtn_pressAndSpeakPointUp;

        foreach (Transform child in Com_TargetNumbers)
        {
            child.GetOrAdd<uEventListener>().PointerClicked -= OnClickNumbers;
        }

        GameBackend.playerExecNotifyEvent -= OnPlayerExecNotifyEvent;

        // Closing the panel while the button is still held also closes the mic, and counts as a
        // release, so a mic callback still on its way closes it too.
        if (isNeedMicUp) {
            AMGVoice.GetInstance().AMGMicDown();
            isNeedMicUp = false;
        }
    }

    /// <summary>
    /// True only from a successful mic-up callback until the mic is closed.
    /// </summary>
    bool speaking;
    /// <summary>
    /// True while the talk button is held, from press until release or panel teardown.
    /// </summary>
    bool isNeedMicUp;
    /// <summary>
    /// The action chosen by the last proposal button; it stays null until one is pressed, so seat
    /// taps before that do nothing.
    /// </summary>
    System.Action<int> clickNumbers;
    void OnClickNumbers(PointerEventData obj)
    {
        if (clickNumbers != null)
        {
            // Seats are numbered by sibling order plus one, so a tap on the third child sends 3.
            clickNumbers(obj.pointerPress.transform.GetSiblingIndex() + 1);
        }
    }

    void OnBtn_ShengTuiClick(PointerEventData obj)
    {

        // Each proposal button replaces clickNumbers, and the choice stays until another button is
        // pressed, so every later seat tap sends this action again.
        clickNumbers = delegate (int number)
        {
            // The tapped seat number is sent as the request's target argument.
            GameBackend.PlayerExecRequest(PlayerExecType.WolfTalkShengTui, number);
            // The local history line names the local player's seat as the speaker and the tapped
            // number as the target.
            MessageHistory.AddHistory(string.Format(L10N.Localize("{0}号建议生推{1}号"), roomUI.uidAndSeatNumDic[DataPool.Instance.LocalUID], number));
        };
    }

    void OnBtn_PoliceClick(PointerEventData obj)
    {
        clickNumbers = delegate (int number)
        {
            GameBackend.PlayerExecRequest(PlayerExecType.WolfTalkShangJing, number);
            MessageHistory.AddHistory(string.Format(L10N.Localize("{0}号建议{1}号上警"), roomUI.uidAndSeatNumDic[DataPool.Instance.LocalUID], number));
        };
    }

    void OnBtn_KnifeClick(PointerEventData obj)
    {
        clickNumbers = delegate (int number)
        {
            GameBackend.PlayerExecRequest(PlayerExecType.WolfTalkKnife, number);
            MessageHistory.AddHistory(string.Format(L10N.Localize("{0}号建议指刀{1}号"), roomUI.uidAndSeatNumDic[DataPool.Instance.LocalUID], number));
        };
    }

    void OnBtn_DisagreeClick(PointerEventData obj)
    {
        clickNumbers = delegate (int number)
        {
            GameBackend.PlayerExecRequest(PlayerExecType.WolfTalkDisAgree, number);
            MessageHistory.AddHistory(string.Format(L10N.Localize("{0}号不同意{1}号的意见"), roomUI.uidAndSeatNumDic[DataPool.Instance.LocalUID], number));
        };
    }

    void OnBtn_AgreeClick(PointerEventData obj)
    {
        clickNumbers = delegate (int number)
        {
            GameBackend.PlayerExecRequest(PlayerExecType.WolfTalkAgree, number);
            MessageHistory.AddHistory(string.Format(L10N.Localize("{0}号同意{1}号的意见"), roomUI.uidAndSeatNumDic[DataPool.Instance.LocalUID], number));
        };
    }

    /// <summary>
    /// Turns backend notices of the five wolf-talk types into history lines and ignores other
    /// types. oper is mapped to a seat through uidAndSeatNumDic, which must hold it, or the lookup
    /// throws.
    /// </summary>
    void OnPlayerExecNotifyEvent(protocol.v2.PlayerExecNotify obj)
    {
        switch ((PlayerExecType)obj.type)
        {
            case PlayerExecType.WolfTalkAgree:
               {
                   // obj.uid is printed as the target as received, with no seat lookup.
                   MessageHistory.AddHistory(string.Format(L10N.Localize("{0}号同意{1}号的意见"), roomUI.uidAndSeatNumDic[obj.oper], obj.uid));
               } break;
            case PlayerExecType.WolfTalkDisAgree:
                {
                    MessageHistory.AddHistory(string.Format(L10N.Localize("{0}号不同意{1}号的意见"), roomUI.uidAndSeatNumDic[obj.oper], obj.uid));
                }
                break;
            case PlayerExecType.WolfTalkKnife:
                {
                    MessageHistory.AddHistory(string.Format(L10N.Localize("{0}号建议指刀{1}号"), roomUI.uidAndSeatNumDic[obj.oper], obj.uid));
                }
                break;
            case PlayerExecType.WolfTalkShangJing:
                {
                    MessageHistory.AddHistory(string.Format(L10N.Localize("{0}号建议{1}号上警"), roomUI.uidAndSeatNumDic[obj.oper], obj.uid));
                }
                break;
            case PlayerExecType.WolfTalkShengTui:
                {
                    MessageHistory.AddHistory(string.Format(L10N.Localize("{0}号建议生推{1}号"), roomUI.uidAndSeatNumDic[obj.oper], obj.uid));
                }
                break;
        }
    }

    /// <summary>
    /// OnAddListener and every history line read roomUI, which only this callback sets.
    /// </summary>
    public static void ShowUI(RoomUI roomUI)
    {
        GUIManager.Instance.ShowChildUI<WolfTalkUI>("WolfTalkUI", delegate (WolfTalkUI script)
        {
            script.roomUI = roomUI;
        });
    }

}
