/*
 * Sends typed chat messages from the room and swaps two buttons with the game's state. A send
 * click reads the input field and rejects empty text with a prompt. Otherwise it filters the text,
 * wraps it in a ChatInformation whose extra data comes from the Expand JSON, passes it to
 * ChatMode.currentMode.SendWorldMessage, and clears the field. GameBackend begin and end game
 * notifications show Btn_endSpeak and hide Btn_paiMai, or the reverse. The end-speak click uses
 * roomUI, so SetData must be called before that button can be clicked.
 */
using ChatModule;
using protocol.v2;
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CALVADOR;

public class ChatSendUI : UIBase
{
    /// <summary>房间ui</summary>
    private RoomUI roomUI;

    private Transform Btn_paiMai;
    private Transform Btn_endSpeak;
    private Transform Btn_send;
    private InputField Input_chatData;

    /// <summary>聊天频道</summary>
    protected ChatChannel chatChannel = ChatChannel.Room;

   

    /// <summary>
    /// The listener methods use these transforms with no null checks, so each name must exist under
    /// this object.
    /// </summary>
    private void Awake()
    {
        Btn_paiMai = transform.Find("Btn_paiMai");
        Btn_endSpeak = transform.Find("Btn_endSpeak");
        Btn_send = transform.Find("Btn_send");
        Input_chatData = transform.Find("Input_chatData").GetOrAdd<InputField>();
    }

    protected override void InitUI()
    {
        // The panel starts with Btn_paiMai shown and Btn_endSpeak hidden until a begin-game
        // notification arrives.
        ShowSpeakButton(false);
    }

    protected override void OnAddListener()
    {
        // Each handler added here is removed in OnRemoveListener with the same delegate, so a
        // removed panel is not called by GameBackend events.
        Btn_endSpeak.GetOrAdd<uEventListener>().PointerClicked += OnBtn_endSpeakClick;
        Btn_send.GetOrAdd<uEventListener>().PointerClicked += OnBtn_sendClick;
        GameBackend.beginGameNotifyEvent += OnBeginGameNotifyEvent;
        GameBackend.endGameNotifyEvent += OnEndGameNotifyEvent;
    }

    protected override void OnRemoveListener()
    {
        Btn_endSpeak.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_endSpeakClick;
        Btn_send.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_sendClick;
        GameBackend.beginGameNotifyEvent -= OnBeginGameNotifyEvent;
        GameBackend.endGameNotifyEvent -= OnEndGameNotifyEvent;
    }

    private void OnEndGameNotifyEvent(EndGameNotify obj)
    {
        Btn_endSpeak.SetActive(false);
        Btn_paiMai.SetActive(true);
    }
    private void OnBeginGameNotifyEvent(BeginGameNotify obj)
    {
        Btn_endSpeak.SetActive(true);
        Btn_paiMai.SetActive(false);
    }
    /// <summary>
    /// The two buttons are always set to opposite states; true gives the same layout as a
    /// begin-game notification.
    /// </summary>
    public void ShowSpeakButton(bool show)
    {
        Btn_endSpeak.SetActive(show);
        Btn_paiMai.SetActive(!show);
    }

    private void OnBtn_sendClick(PointerEventData obj)
    {
        string text = Input_chatData.text;
        // Only null or "" is rejected; text made only of spaces is sent.
        if (string.IsNullOrEmpty(text))
        {
            MessageBox.Prompt(L10N.Localize("发送不能为空"), 3);
            return;
        }
        // The filtered text is what gets sent; the field is cleared only after a send, so an empty
        // attempt leaves the input as it is.
        text = SensitiveWordFilter.FilteringString(text);
        SendChatMessage(ChatMessageType.Text, text, 0);
        Input_chatData.text = string.Empty;
    }

    private void OnBtn_endSpeakClick(PointerEventData obj)
    {
        // Clearing isNeedMicUp and lowering the mic only when roomUI reports speaking both
        // dereference roomUI, which SetData supplies.
        GameBackend.PlayerEndSpeakRequest();
        roomUI.isNeedMicUp = false;
        if (roomUI.speaking)
        {
            AMGVoice.GetInstance().AMGMicDown();
        }
    }

    /// <summary>
    /// 发送聊天信息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="messageBody"></param>
    /// <param name="voiceDuration"></param>
    private void SendChatMessage(ChatMessageType type, string messageBody, int voiceDuration)
    {
        // The same Expand string is parsed into chatExpand and also passed to SendWorldMessage;
        // voiceDuration is 0 for text.
        ChatInformation info = new ChatInformation();
        info.chatExpand = ChatMode.LoadFromExpandJson(Expand);
        info.messageType = type;
        info.messageBody = messageBody;
        info.voiceDuration = voiceDuration;
        info.isSelf = true;
        ChatMode.currentMode.SendWorldMessage(info,null, Expand);
    }

    /// <summary>
    /// The JSON is rebuilt on every read from the local player and the current room id; regimentID
    /// and chatGameTag are fixed at 0, and level and vipLevel at 1.
    /// </summary>
    public string Expand
    {
        get
        {


            JSONClass expandModel = new JSONClass();
            // The channel is stored as its enum integer, so the default Room channel is written as
            // (int)ChatChannel.Room.
            expandModel["chatChannel"].AsInt = (int)chatChannel;
            expandModel["uid"].AsInt = DataPool.Instance.localPlayer.uid;
            expandModel["chatRoomID"].AsInt = RoomMode.roomID;
            expandModel["regimentID"].AsInt = 0;
            expandModel["level"].AsInt = 1;
            expandModel["vipLevel"].AsInt = 1;
            expandModel["Name"] = DataPool.Instance.localPlayer.name;
            expandModel["portrait"] = DataPool.Instance.localPlayer.portrait;
            expandModel["sex"].AsInt = DataPool.Instance.localPlayer.sex;
            expandModel["chatGameTag"].AsInt = 0;

            return expandModel.ToString();

        }
    }

    public void SetData(RoomUI _roomUi)
    {
        roomUI = _roomUi;
    }
}
