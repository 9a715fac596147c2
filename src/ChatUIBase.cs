/*
 * Shared base for chat panels. It builds rich-text prefixes, fills row prefabs from
 * ChatInformation, caps how many rows a container holds and maps a channel to ChatMode's message
 * list. Subclasses call CreateChatTextItem or CreateChatVoiceItem for one new message and
 * ShowChatHistory to redraw a whole list. Voice rows are handed to VoiceItem, which calls back
 * into ChatVoicePrefix and GetChatListByChatChannel. Awake must run before any row is filled,
 * because it fetches the AtlasCollection used for sprite swaps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ChatImageClickInfo
{
    public ChatImageType chatImageType;
    public object parameter;
}

public class ChatUIBase : UIBase
{
    public static Action<ChatImageClickInfo> ImageButtonEvent;

    protected Transform Comp_FaceListPanel;

    AtlasCollection atlasCollection;

    protected ChatChannel chatChannel = ChatChannel.WorldTrumpet;

    /// <summary>
    /// Keys are the grid child index plus 11, as set by SaveFaceList.
    /// </summary>
    public Dictionary<int, Transform> faceList = new Dictionary<int, Transform>();

    public virtual ChatGameTag GetGameTag { get { return ChatGameTag.normal; } }

    protected virtual void Awake()
    {
        atlasCollection = transform.GetOrAdd<AtlasCollection>();
    }

    /// <summary>
    /// Builds the indentation, then the sender name, then the game tag, then the channel's opening
    /// color tag, which comes last with no closing tag. Example: a WorldTrumpet sender "A" with a
    /// normal tag gives "::40A&lt;color=#ffae00&gt;". Channels not listed here get no color and no
    /// indentation.
    /// </summary>
    protected string ChatTextPrefix(ChatInformation chatInfo)
    {
        string color = string.Empty;
        string indentation = string.Empty;
        if (chatInfo.chatExpand.chatChannel == ChatChannel.Regiment)
        {
            color = "<color=#00deff>";
        }
        else if (chatInfo.chatExpand.chatChannel == ChatChannel.Room)
        {
            color = "<color=#00deff>";
        }
        else if (chatInfo.chatExpand.chatChannel == ChatChannel.WorldTrumpet)
        {
            color = "<color=#ffae00>";
            indentation = "::40";
        }
        else if (chatInfo.chatExpand.chatChannel == ChatChannel.BigWorldTrumpet)
        {
            color = "<color=#ffae00>";
            indentation = "::40";
        }
        else if (chatInfo.chatExpand.chatChannel == ChatChannel.PrivateChat)
        {
            color = "<color=#00deff>";
        }
        else if (chatInfo.chatExpand.chatChannel == ChatChannel.System)
        {
            color = "<color=#ff0000>";
        }
        string name = chatInfo.chatExpand.Name;

        return indentation + name + SetGameTag(chatInfo) + color;
    }
    string SetGameTag(ChatInformation chatInfo)
    {
        string gameTag = string.Empty;
        // Only turntable adds a token; normal, WhoIsUndercover and any other tag give an empty
        // string.
        switch (chatInfo.chatExpand.chatGameTag)
        {
            case ChatGameTag.normal:
                gameTag = string.Empty;
                break;
            case ChatGameTag.turntable:
                gameTag = "::42";
                break;
            case ChatGameTag.WhoIsUndercover:
                gameTag = string.Empty;
                break;
        }
        return gameTag;
    }

    /// <summary>
    /// The channel label is closed and placed before the name, then come a full-width colon and the
    /// game tag. Example: a Room sender "B" with a normal tag gives
    /// "&lt;color=#5fff57&gt;(房间)&lt;/color&gt;B：". Only WorldTrumpet is indented, and channels not
    /// listed get no label.
    /// </summary>
    public string ChatVoicePrefix(ChatInformation chatInfo)
    {
        string color = string.Empty;
        string indentation = string.Empty;
        if (chatInfo.chatExpand.chatChannel == ChatChannel.Regiment)
        {
            color = "<color=#5fff57>(舞团)</color>";
        }
        else if (chatInfo.chatExpand.chatChannel == ChatChannel.Room)
        {
            color = "<color=#5fff57>(房间)</color>";
        }
        else if (chatInfo.chatExpand.chatChannel == ChatChannel.WorldTrumpet)
        {
            color = "<color=#ffae00>(喇叭)</color>";
            indentation = "      ";
        }
        string name = chatInfo.chatExpand.Name;

        return indentation + color + name + "：" + SetGameTag(chatInfo);
    }


    /// <summary>
    /// The subclass must assign Comp_FaceListPanel before this runs. Each grid child gets i + 11
    /// (first child 11, second 12) as both its listener parameter and its faceList key. A second
    /// call would repeat the keys and make Dictionary.Add throw.
    /// </summary>
    protected void SaveFaceList()
    {
        Transform grid = Comp_FaceListPanel.Find("grid");
        for (int i = 0; i < grid.childCount; i++)
        {
            Transform item = grid.GetChild(i);
            uEventListener listen = item.GetOrAdd<uEventListener>();
            listen.parameter = i + 11;
            listen.PointerClicked += SelectFace;

            faceList.Add(i + 11, item);
        }


    }

    /// <summary>
    /// Returns the list ChatMode holds for the channel, or null for any channel not listed here,
    /// such as PrivateChat or System.
    /// </summary>
    public List<ChatInformation> GetChatListByChatChannel(ChatChannel chatTab)
    {
        switch (chatTab)
        {
            case ChatChannel.All:
                return ChatMode.allChatInfoList;
            case ChatChannel.Regiment:
                return ChatMode.regimentChatInfoList;
            case ChatChannel.Room:
                return ChatMode.roomChatInfoList;
            case ChatChannel.WorldTrumpet:
                return ChatMode.WorldTrumpetChatInfoList;
        }
        return null;
    }

    protected virtual void SelectFace(PointerEventData data)
    {

    }

    //当前房间id
    public int CurrentRegimentRoomId
    {
        get
        {
            return -1;
        }
    }

    public int CurrentRoomId
    {

        get
        {
            return RoomMode.roomID;
        }
    }
    public int CurrentMarryModeId
    {
        get
        {
            return -1;
        }
    }

    /// <summary>
    /// Removes at most one row, the oldest, per call, and Destroy takes effect at the end of the
    /// frame. Because it is called after every single add, a container holding 30 rows that gets a
    /// 31st loses its first.
    /// </summary>
    protected void DestroyOutOfRangeItem(Transform parent)
    {
        if (parent.childCount > 30)
            Destroy(parent.GetChild(0).gameObject);
    }

    protected void CreateChatTextItem(Transform parent, Transform chatPrefab, ChatInformation chatInfo)
    {
        Transform item = parent.AddChild(chatPrefab.gameObject);
        SetChatTextItemData(item, chatInfo);
        DestroyOutOfRangeItem(parent);
    }

    /// <summary>
    /// Gives three styles. System rows get the red sprites and a fixed label, rows from others get
    /// the orange sprites and the sender name, and the player's own rows leave the sprites
    /// unchanged and mark the name as self.
    /// </summary>
    protected void SetChatTextItemData(Transform item, ChatInformation chatInfo)
    {
        item.SetActive(true);
        Transform layoutTrans = item.Find("chatItemText");
        if (chatInfo.chatExpand.chatChannel == ChatChannel.System)
        {
            atlasCollection.ChangeSprite(item.Find("Img_point").GetComponent<Image>(), "Hong");
            atlasCollection.ChangeSprite(item.Find("Img_line").GetComponent<Image>(), "XuanXian(H)");
            item.Find("Lbl_name").SetText("<color=#ff0000>系统</color>");
        }
        else if (!chatInfo.isSelf)
        {
            atlasCollection.ChangeSprite(item.Find("Img_point").GetComponent<Image>(), "Cheng");
            atlasCollection.ChangeSprite(item.Find("Img_line").GetComponent<Image>(), "xuanXian(C)");
            item.Find("Lbl_name").SetText("<color=#feb300>" + chatInfo.chatExpand.Name + "</color>");
        }
        else
        {
            item.Find("Lbl_name").SetText("<color=#00F9FC>" + chatInfo.chatExpand.Name + "（我）</color>");
        }

        layoutTrans.GetOrAdd<TuWenHunPai>().InputText(chatInfo.messageBody, chatInfo.chatExpand.chatImageClickInfo);

        // The height is set a frame later, once the text has sized layoutTrans, and the row is
        // made 65 taller than the text.
        StartCoroutine(DelaySetTransformLayoutElement(item, layoutTrans));

    }

    System.Collections.IEnumerator DelaySetTransformLayoutElement(Transform item, Transform layoutTrans)
    {
        yield return null;
        item.GetComponent<LayoutElement>().preferredHeight = layoutTrans.GetComponent<RectTransform>().sizeDelta.y + 65;
    }

    protected void CreateChatVoiceItem(Transform parent, Transform chatPrefab, ChatInformation chatInfo)
    {
        Transform item = parent.AddChild(chatPrefab.gameObject);
        SetChatVoiceItemData(item, chatInfo);
        DestroyOutOfRangeItem(parent);
    }

    protected void SetChatVoiceItemData(Transform item, ChatInformation chatInfo)
    {
        item.GetOrAdd<VoiceItem>().SetChatVoiceItemData(item, chatInfo, this);
    }

    /// <summary>
    /// 显示历史聊天记录
    /// </summary>
    /// <param name="parent"></param>
    protected void ShowChatHistory(List<ChatInformation> list, Transform parent, Transform chatPrefab)
    {
        // Rows are reused by index, and new ones are added only past the existing count. After the
        // loop i equals list.Count, and every row from there on is hidden. Example: 5 rows and 3
        // messages fill rows 0 to 2 and hide rows 3 and 4. No row limit is applied here.
        int i = 0;
        for (int index = 0; index < list.Count; index++)
        {

            i++;
            Transform item = null;
            if (index < parent.childCount)
            {
                item = parent.GetChild(index);
            }
            else
            {
                item = parent.AddChild(chatPrefab.gameObject);
            }
            item.SetActive(true);
            if (list[index].messageType == ChatMessageType.Text)
            {
                SetChatTextItemData(item, list[index]);
            }
            else if (list[index].messageType == ChatMessageType.Voice)
            {
                SetChatVoiceItemData(item, list[index]);
            }
        }
        for (int i2 = i; i2 < parent.childCount; i2++)
        {
            parent.GetChild(i2).SetActive(false);

        }
    }




}
