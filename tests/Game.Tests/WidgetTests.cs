using System;
using System.Collections.Generic;
using System.IO;
using protocol.v2;
using Xunit;

[Collection("Game")]
public class WidgetTests
{
    static Host NewHost()
    {
        var host = new Host(Path.Combine(Path.GetTempPath(), "widget-tests", Guid.NewGuid().ToString("N")));
        GameBackend.RegisterAllMessage(NetworkLayer.Instance);
        return host;
    }

    // Switching tabs rebuilds the rows from the other list: rows are reused, the surplus is hidden.
    [Fact]
    public void FriendTabsRebuildTheirRows()
    {
        var host = NewHost();
        DataPool.Instance.friendList = new List<FriendData> { new FriendData { uid = 2, name = "甲", nowSid = "10" }, new FriendData { uid = 3, name = "乙" } };
        DataPool.Instance.applyFriendList = new List<FriendData> { new FriendData { uid = 4, name = "丙" } };
        FriendUI.ShowNormalUI();
        host.Do("wait 0");
        host.Do("toggle UIRoot/FriendUI/Toggles/Btn_ApplyFriend on");
        host.Do("toggle UIRoot/FriendUI/Toggles/Btn_Friend on");
        string friends = host.Do("screen");
        Assert.Contains("Comp_grid/0(Clone)/Name: 甲", friends);
        Assert.Contains("Comp_grid/0(Clone)#1/Name: 乙", friends);

        host.Do("toggle UIRoot/FriendUI/Toggles/Btn_ApplyFriend on");
        string apply = host.Do("screen");
        Assert.Contains("Comp_grid/0(Clone)/Name: 丙", apply);
        Assert.DoesNotContain("乙", apply);
    }

    // A friend row's head picture opens that friend's profile.
    [Fact]
    public void HeadPictureOfAFriendRowOpensTheProfile()
    {
        var host = NewHost();
        DataPool.Instance.localPlayer = new LocalPlayerInfo { uid = 1 };
        DataPool.Instance.friendList = new List<FriendData> { new FriendData { uid = 2, name = "甲", portrait = "male" } };
        FriendUI.ShowNormalUI();
        host.Do("wait 0");
        GameBackend.GetFriendsAction();
        host.Do("click UIRoot/FriendUI/listView/Comp_grid/0(Clone)/HeadPic/HeadPicShow_C");
        Assert.Contains("UIRoot/RoleInformationUI/NameAndLevel/Name: 甲", host.Do("screen"));
    }

    // Built-in portraits need no download; others come from the photo base URL, and a failed download shows nothing.
    [Fact]
    public void RankRowsShowBuiltInOrDownloadedHeads()
    {
        var host = NewHost();
        string photos = Path.Combine(Path.GetTempPath(), "widget-tests", "photos");
        Directory.CreateDirectory(photos);
        File.WriteAllBytes(Path.Combine(photos, "p1.png"), new byte[] { 1 });
        GameConfig.photoDownloadBaseUrl = new Uri(photos + "/").AbsoluteUri;
        RankUINew.ShowUI();
        host.Do("wait 0");
        GameBackend.OnGetTopAnswer(new GetTopAnswer
        {
            type = (int)RankeType.Level,
            rankItems = new List<RankItem> { new RankItem { uid = 1, portrait = "male" }, new RankItem { uid = 2, portrait = "p1.png" }, new RankItem { uid = 3, portrait = "none.png" } }
        });
        string photo = "0(Clone)#1/head: [image] " + GameConfig.photoDownloadBaseUrl + "p1.png";
        string screen = host.Do("screen");
        for (int i = 0; i < 100 && !screen.Contains(photo); i++) screen = host.Do("screen");
        Assert.Contains("0(Clone)/head: [image] headman", screen);
        Assert.Contains(photo, screen);
        Assert.DoesNotContain("0(Clone)#2/head:", screen);
    }
}
