using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using protocol.v2;
using UnityEngine;
using Xunit;

public class ChatTests
{
    // The expand JSON the room chat writes reads back into the sender's part of the message.
    [Fact]
    public void RoomChatExpandReadsBack()
    {
        new Host(Path.Combine(Path.GetTempPath(), "services-tests", Guid.NewGuid().ToString("N")));
        DataPool.Instance.localPlayer = new LocalPlayerInfo { uid = 100001, name = "狼\"人\\杀", sex = 1 };
        RoomMode.roomID = 1001;
        ChatExpand expand = ChatMode.LoadFromExpandJson(new GameObject("Comp_chat").AddComponent<ChatSendUI>().Expand);
        Assert.Equal(ChatChannel.Room, expand.chatChannel);
        Assert.Equal(100001, expand.uid);
        Assert.Equal("狼\"人\\杀", expand.Name);
        Assert.Equal(ChatGameTag.normal, expand.chatGameTag);
    }

    // A room line reaches the others in the sender's room only; a world line reaches everyone.
    [Fact]
    public void RelayKeepsRoomLinesInTheRoom()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        new ChatRelay().Start(port);
        StreamWriter a = Join(port, 1, 5, out _);
        Join(port, 2, 5, out StreamReader b);
        Join(port, 3, 6, out StreamReader c);
        Thread.Sleep(300);
        a.WriteLine("{\"uid\":1, \"room\":5, \"channel\":\"room\", \"body\":\"hi\"}");
        a.WriteLine("{\"uid\":1, \"room\":5, \"channel\":\"world\", \"body\":\"all\"}");
        Assert.Contains("\"hi\"", b.ReadLine());
        Assert.Contains("\"all\"", c.ReadLine());
    }

    static StreamWriter Join(int port, int uid, int room, out StreamReader reader)
    {
        NetworkStream stream = new TcpClient("127.0.0.1", port).GetStream();
        reader = new StreamReader(stream);
        var writer = new StreamWriter(stream) { AutoFlush = true };
        writer.WriteLine("{\"uid\":" + uid + ", \"room\":" + room + "}");
        return writer;
    }
}
