using System;
using System.Collections.Generic;
using ChatModule;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Chat through the chat service. Every line sent tells the service who the player is and which
/// room he is in; it hands on a message to the others in that room, or to all for other channels.
/// Received and sent messages go into the lists by channel and out through OnWorldMessageNotifyEvent.
/// </summary>
public class ChatMode : MonoBehaviour
{
    public static List<ChatInformation> allChatInfoList = new List<ChatInformation>();
    public static List<ChatInformation> roomChatInfoList = new List<ChatInformation>();
    public static List<ChatInformation> regimentChatInfoList = new List<ChatInformation>();
    public static List<ChatInformation> WorldTrumpetChatInfoList = new List<ChatInformation>();

    static Action<ChatInformation> onWorldMessageNotify;
    static ChatMode mode;

    /// <summary>
    /// Subscribing starts the chat (a room's seats subscribe), so it listens from then on.
    /// </summary>
    public static event Action<ChatInformation> OnWorldMessageNotifyEvent
    {
        add
        {
            Listen();
            onWorldMessageNotify += value;
        }
        remove
        {
            onWorldMessageNotify -= value;
        }
    }

    public static ChatMode currentMode
    {
        get { return Listen(); }
    }

    ChatService service;
    int room = -1;

    static ChatMode Listen()
    {
        if (mode == null)
        {
            GameObject host = new GameObject("ChatMode");
            DontDestroyOnLoad(host);
            mode = host.AddComponent<ChatMode>();
        }
        return mode;
    }

    /// <summary>
    /// Connects once the player is in the world.
    /// </summary>
    void Update()
    {
        if (service == null)
        {
            if (DataPool.Instance.localPlayer == null)
                return;
            service = new ChatService();
        }
        int current = GameMode.currentMode is RoomMode ? RoomMode.roomID : 0;
        if (current != room)
        {
            room = current;
            Send(new JSONClass());
        }
        string line;
        while (service.TryReceive(out line))
        {
            JSONNode node = JSON.Parse(line);
            ChatInformation info = new ChatInformation();
            info.chatExpand = LoadFromExpandJson(node["expand"]);
            info.messageType = (ChatMessageType)node["type"].AsInt;
            info.messageBody = node["body"];
            info.voiceDuration = node["voiceDuration"].AsInt;
            info.msgID = node["msgID"];
            Add(info);
        }
    }

    public static ChatExpand LoadFromExpandJson(string json)
    {
        JSONNode node = JSON.Parse(json);
        ChatExpand expand = new ChatExpand();
        expand.chatChannel = (ChatChannel)node["chatChannel"].AsInt;
        expand.uid = node["uid"].AsInt;
        expand.Name = node["Name"];
        expand.chatGameTag = (ChatGameTag)node["chatGameTag"].AsInt;
        return expand;
    }

    public void SendWorldMessage(ChatInformation info, Action<bool> callback, string expand)
    {
        info.msgID = Guid.NewGuid().ToString("N");
        JSONClass line = new JSONClass();
        line["channel"] = info.chatExpand.chatChannel == ChatChannel.Room ? "room" : "world";
        line["msgID"] = info.msgID;
        line["type"].AsInt = (int)info.messageType;
        line["voiceDuration"].AsInt = info.voiceDuration;
        line["expand"] = expand;
        line["body"] = info.messageBody;
        Send(line);
        Add(info);
        if (callback != null)
            callback(true);
    }

    /// <summary>
    /// The chat service plays no sound, so a voice message is done at once.
    /// </summary>
    public void PlayAudio(ChatInformation info, Action<bool> done)
    {
        done(true);
    }

    public void FinishPlayAudio()
    {
    }

    void Send(JSONClass line)
    {
        line["uid"].AsInt = DataPool.Instance.localPlayer.uid;
        line["room"].AsInt = room;
        service.Send(line.ToString());
    }

    static void Add(ChatInformation info)
    {
        allChatInfoList.Add(info);
        switch (info.chatExpand.chatChannel)
        {
            case ChatChannel.Room:
                roomChatInfoList.Add(info);
                break;
            case ChatChannel.Regiment:
                regimentChatInfoList.Add(info);
                break;
            case ChatChannel.WorldTrumpet:
                WorldTrumpetChatInfoList.Add(info);
                break;
        }
        if (onWorldMessageNotify != null)
            onWorldMessageNotify(info);
    }
}
