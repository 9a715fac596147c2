using System;
using System.IO;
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
        Assert.Single(GameBackend.attribChange.GetInvocationList());
    }

    // A room screen closed before its room info arrives stops waiting for it, so the next room's table still builds.
    [Fact]
    public void RoomScreenClosedBeforeItsInfoStopsListening()
    {
        DataPool.Instance.localPlayer = new LocalPlayerInfo { uid = 1, name = "甲" };
        GameBackend.RegisterAllMessage(NetworkLayer.Instance);
        GameMode.ChangeGameMode<RoomMode>();
        host.Do("wait 0.1");
        Assert.Contains(GameBackend.getRoomInfoAnswerEvent.GetInvocationList(), d => d.Target is RoomUI);
        MainUI.ShowUI();
        host.Do("wait 0");
        Assert.DoesNotContain(GameBackend.getRoomInfoAnswerEvent.GetInvocationList(), d => d.Target is RoomUI);
    }
}
