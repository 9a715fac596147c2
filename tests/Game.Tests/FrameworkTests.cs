using System;
using System.Buffers.Binary;
using System.IO;
using System.Net;
using System.Net.Sockets;
using protocol.v2;
using Xunit;

[Collection("Game")]
public class FrameworkTests
{
    Host host = new Host(Path.Combine(Path.GetTempPath(), "framework-tests", Guid.NewGuid().ToString("N")));

    // ConfirmJobUI reads its job in InitUI, set by the ShowUI callback; a new lobby replaces the old
    // one with its popup, and the old lobby's money handler goes with it.
    [Fact]
    public void PopupGetsItsDataBeforeInitAndGoesWithTheScreenUnderIt()
    {
        DataPool.Instance.localPlayer = new LocalPlayerInfo { uid = 1, name = "甲", level = 2 };
        MainUI.ShowUI();
        ConfirmJobUI.ShowUI(Job.SEER);
        Assert.Contains("UIRoot/MainUI/ConfirmJobUI/Identity/Text: 预言家", host.Do("screen"));
        MainUI.ShowUI();
        string screen = host.Do("screen");
        Assert.DoesNotContain("ConfirmJobUI", screen);
        Assert.Single(screen.Split('\n'), line => line.StartsWith("UIRoot/MainUI/Comp_topUI/Lbl_name: 甲"));
        Assert.Single(GameBackend.atriChange.GetInvocationList());
    }

    // The invitation dialog passes the player's choice on: 取消 declines, 确定 accepts.
    [Fact]
    public void TeamInvitationDialogSendsTheChoice()
    {
        DataPool.Instance.localPlayer = new LocalPlayerInfo { uid = 7, name = "甲" };
        DataPool.Instance.GameServerInfo = new ServerInfo { serverId = "31" };
        using NetworkStream stream = Connect();
        var invite = new InviteJoinTeamNotify { player = new SynopsisPlayerInfo { name = "乙" }, teamId = 3107 };
        Send(stream, CommandID.INVITE_JOIN_TEAM_NOTIFY, invite);
        Assert.Contains("UIRoot/Top/MessageBox/Lbl_msg: <color=#D1FF00>乙</color>邀请你进入房间，是否进入？", Until(s => s.Contains("MessageBox")));
        host.Do("click UIRoot/Top/MessageBox/Btn_Cancel");
        Assert.Equal(1, Read<HandleInviteJoinTeamRequest>(stream, CommandID.HANDLE_INVITE_JOIN_TEAM_REQUEST).ender);
        Assert.DoesNotContain("MessageBox", host.Do("screen"));
        Send(stream, CommandID.INVITE_JOIN_TEAM_NOTIFY, invite);
        Until(s => s.Contains("MessageBox"));
        host.Do("click UIRoot/Top/MessageBox/Btn_OK");
        HandleInviteJoinTeamRequest accept = Read<HandleInviteJoinTeamRequest>(stream, CommandID.HANDLE_INVITE_JOIN_TEAM_REQUEST);
        Assert.Equal((0, 3107, 7), (accept.ender, accept.teamId, accept.iUid));
        NetworkLayer.Instance.Close();
    }

    // The match overlay's exit asks to leave the queue; the server's answer closes the overlay.
    [Fact]
    public void MatchOverlayExitLeavesTheQueue()
    {
        using NetworkStream stream = Connect();
        Send(stream, CommandID.ENTER_ALGORITHM_NOTIFY, new EnterAlgorithmNotify { isShowExit = 1 });
        Until(s => s.Contains("MatchLoadingUI"));
        Assert.Equal("not shown: UIRoot/Top/MatchLoadingUI/Btn_Exit", host.Do("click UIRoot/Top/MatchLoadingUI/Btn_Exit"));
        Send(stream, CommandID.ENTER_ALGORITHM_NOTIFY, new EnterAlgorithmNotify { isShowExit = 0 });
        Until(s => s.Contains("MatchLoadingUI/Btn_Exit"));
        host.Do("click UIRoot/Top/MatchLoadingUI/Btn_Exit");
        Read<ExitAlgorithmRequest>(stream, CommandID.EXIT_ALGORITHM_REQUEST);
        Send(stream, CommandID.EXIT_ALGORITHM_NOTIFY, new ExitAlgorithmNotify());
        Assert.DoesNotContain("MatchLoadingUI", Until(s => !s.Contains("MatchLoadingUI")));
        NetworkLayer.Instance.Close();
    }

    // The screen once it shows what is awaited, or after about 5 seconds of frames.
    string Until(Func<string, bool> seen)
    {
        string screen = host.Do("screen");
        for (int i = 0; i < 300 && !seen(screen); i++)
        {
            screen = host.Do("screen");
        }
        return screen;
    }

    NetworkStream Connect()
    {
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        GameBackend.RegisterAllMessage(NetworkLayer.Instance);
        NetworkLayer.Instance.Connect("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port, ok => { });
        NetworkStream stream = server.AcceptTcpClient().GetStream();
        stream.ReadTimeout = 5000;
        server.Stop();
        return stream;
    }

    static void Send<T>(Stream stream, CommandID id, T message)
    {
        var body = new MemoryStream();
        ProtoBuf.Serializer.Serialize(body, message);
        byte[] head = new byte[8];
        BinaryPrimitives.WriteInt32BigEndian(head, (int)body.Length + 4);
        BinaryPrimitives.WriteInt32BigEndian(head.AsSpan(4), (int)id);
        stream.Write(head);
        stream.Write(body.ToArray());
    }

    static T Read<T>(Stream stream, CommandID id)
    {
        byte[] head = new byte[8];
        stream.ReadExactly(head);
        Assert.Equal((int)id, BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(4)));
        byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(head) - 4];
        stream.ReadExactly(body);
        return ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(body));
    }
}
