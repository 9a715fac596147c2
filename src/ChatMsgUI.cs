/*
 * Room chat panel that shows system and room text messages in a scrolling grid. On enable it draws
 * entries from ChatMode's stored room list, then follows new messages through ChatMode's notify
 * event. The back button only deactivates the panel, so the drawn rows and chatIndex remain for
 * the next time it is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ChatMsgUI : ChatUIBase
{

    private Transform grid;
    private Transform chatItem;
    private Transform Btn_back;
    private int chatIndex = 0;//已经加载的聊天消息数目

    protected override void Awake()
    {
        base.Awake();
        grid = transform.Find("scrollRect/grid");
        chatItem = transform.Find("chatItem");
        Btn_back = transform.Find("Btn_back");
    }

    protected override void InitUI()
    {
    }

    protected override void OnAddListener()
    {

        // The backlog is drawn before the event is subscribed, and new messages then arrive
        // through OnReceiveWorldMsg.
        UpdateUI();
        Btn_back.GetOrAdd<uEventListener>().PointerClicked += OnBtn_back;
        ChatMode.OnWorldMessageNotifyEvent += OnReceiveWorldMsg;
    }

    protected override void OnRemoveListener()
    {

        Btn_back.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_back;
        ChatMode.OnWorldMessageNotifyEvent -= OnReceiveWorldMsg;
    }

    void OnBtn_back(PointerEventData obj)
    {
        transform.SetActive(false);
    }

    void UpdateUI()
    {
        // Starts at chatIndex, so it skips as many list entries as messages already drawn.
        for (int index = chatIndex; index < ChatMode.roomChatInfoList.Count; index++)
        {
            OnReceiveWorldMsg(ChatMode.roomChatInfoList[index]);
        }
    }

    void OnReceiveWorldMsg(ChatInformation obj)
    {
        print("OnReciveWorldMsg");
        // Messages on other channels and voice messages are not drawn and do not advance
        // chatIndex.
        if (obj.chatExpand.chatChannel == ChatChannel.System || obj.chatExpand.chatChannel == ChatChannel.Room)
        {
            if (obj.messageType == ChatMessageType.Text)
            {
                chatIndex++;
                CreateChatTextItem(grid, chatItem, obj);
            }
        }
    }
}
