using System;
using System.Buffers.Binary;
using System.IO;
using System.Net;
using System.Net.Sockets;
using protocol.v2;
using Xunit;

public class ClientMacroTests
{
    [Fact]
    public void EachQueuedMacroSendsItsRequest()
    {
        var host = new Host(Path.Combine(Path.GetTempPath(), "data-tests", Guid.NewGuid().ToString("N")));
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        GameBackend.RegisterAllMessage(NetworkLayer.Instance);
        bool connected = false;
        NetworkLayer.Instance.Connect("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port, ok => connected = ok);
        NetworkStream stream = server.AcceptTcpClient().GetStream();
        for (int i = 0; i < 100 && !connected; i++) host.Do("wait 0.05");

        ClientMacro.DoMacro("JOINTEAM 3107");
        ClientMacro.DoMacro("FOLLOWFRIEND 10002");
        ClientMacro.DoMacro("ENTERROOM 3101");

        Assert.Equal(3107, Read<JoinTeamRequest>(stream, CommandID.JOIN_TEAM_REQUEST).teamId);
        Assert.Equal(10002, Read<FollowFriendRequest>(stream, CommandID.FOLLOW_FRIEND_REQUEST).uid);
        Assert.Equal(3101, Read<EnterRoomRequest>(stream, CommandID.ENTER_ROOM_REQUEST).roomId);
        NetworkLayer.Instance.Close();
        server.Stop();
    }

    static T Read<T>(Stream stream, CommandID id)
    {
        byte[] head = ReadBytes(stream, 8);
        Assert.Equal((int)id, BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(4)));
        return ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(ReadBytes(stream, BinaryPrimitives.ReadInt32BigEndian(head) - 4)));
    }

    static byte[] ReadBytes(Stream stream, int n)
    {
        byte[] buffer = new byte[n];
        stream.ReadExactly(buffer, 0, n);
        return buffer;
    }
}
