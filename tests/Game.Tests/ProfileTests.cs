/*
 * Checks the profile, name changes, head and album photos, friends made from a team, and the
 * ranking list, mostly through the in-process player's screen. Roles are added or edited directly
 * in play.server.roles, and LogInAgain starts the game again so the client loads those values.
 * Team puts a second process into this player's team, so member rows can open other players'
 * profiles. Each test has its own Play, disposed at the end.
 */
extern alias server;
using System;
using Xunit;

// The profile, photo and ranking jobs, against the server stand-in in this process.
[Collection("Game")]
public class ProfileTests : IDisposable
{
    /// <summary>
    /// Path prefixes for the profile panel and for the photo source menu opened from it.
    /// </summary>
    const string Info = "UIRoot/MainUI/MyInformationUI/";
    const string Menu = "UIRoot/MainUI/PhotoMenuUI/VerticalLayout/";
    readonly Play play = new Play();

    public void Dispose()
    {
        play.Dispose();
    }

    string WaitFor(string text)
    {
        return play.WaitFor(text);
    }

    // A player of the server's who is not online.
    server::protocol.v2.LocalPlayerInfo AddRole(string name, int level)
    {
        // The uid is 100001 plus the current role count, so each call in a test gets the next
        // number.
        int uid = 100001 + play.server.roles.Count;
        // Only the role's info is filled in, with an empty portrait; no client logs in as it.
        play.server.roles[uid] = new server::GameServer.Role { info = new server::protocol.v2.LocalPlayerInfo { uid = uid, name = name, level = level, portrait = "" } };
        return play.server.roles[uid].info;
    }

    // The game started again on the same saved data, back in the hall.
    void LogInAgain(string name)
    {
        // Unlike Guest, this neither waits for the visitor button nor closes the notice. The click
        // goes through Do, whose reply is not checked.
        play.Open();
        play.Do("click UIRoot/SelectionPlatformUI/Btn_Visitor");
        WaitFor("Comp_topUI/Lbl_name: " + name);
    }

    void ChangeName(string name)
    {
        // Opens the name dialog from the profile, so callers must have opened the profile first.
        play.Click(Info + "Btn_ChangeName");
        play.Do("type UIRoot/MainUI/ChangeNameUI/UserNameInputField " + name);
        play.Click("UIRoot/MainUI/ChangeNameUI/ChangeNameBtn");
    }

    [Fact]
    public void OwnProfileShowsLevelAndRecord()
    {
        play.Guest("小红");
        var me = play.server.roles[DataPool.Instance.LocalUID].info;
        // These edits to the server's record reach the client only after LogInAgain. Three wins
        // out of five games give 2 losses and a 60% rate. The seer wins show on the first record
        // row and the werewolf losses on the fifth (#4).
        me.level = 6;
        me.exp = 1800;
        me.seerWinTimes = me.totalWinTimes = 3;
        me.wereWolfFailTimes = 2;
        me.totalTimes = 5;
        LogInAgain("小红");
        play.Click("UIRoot/MainUI/Comp_topUI/Btn_Information");
        string screen = WaitFor(Info + "WinningProbability/Text: 胜3 负2 胜率60%");
        Assert.Contains(Info + "NameAndLevel/Name: 小红", screen);
        Assert.Contains(Info + "NameAndLevel/Level: 白银狼王Ⅰ", screen);
        // Level 6 with 1800 experience is expected to read 1800/2100.
        Assert.Contains(Info + "WinningProbability/Img_Lvl/Slider/Text: 1800/2100", screen);
        Assert.Contains(Info + "Text_YQ: " + DataPool.Instance.LocalUID, screen);
        Assert.Contains(Info + "Record/Grid/RecordItem(Clone)/Lbl_Win: 胜 3", screen);
        Assert.Contains(Info + "Record/Grid/RecordItem(Clone)#4/Lbl_Lose: 负 2", screen);
        // An empty album still shows its first add slot.
        Assert.Contains(Info + "HeadPhotos/Cmp_Item(Clone)/Comp_add", screen);
    }

    [Fact]
    public void ChangeNameShowsTheNewName()
    {
        play.Guest("小红");
        play.Click("UIRoot/MainUI/Comp_topUI/Btn_Information");
        ChangeName("小绿");
        string screen = WaitFor("修改名字成功");
        Assert.Contains("UIRoot/MainUI/Comp_topUI/Lbl_name: 小绿", screen);
        Assert.Contains(Info + "NameAndLevel/Name: 小绿", screen);
        // The dialog closes after a successful change.
        Assert.DoesNotContain("ChangeNameUI", screen);
    }

    // The form refuses in its order and stays open; the server refuses a name another player holds.
    [Fact]
    public void ChangeNameRefusals()
    {
        play.Guest("小红");
        AddRole("小刚", 1);
        play.Click("UIRoot/MainUI/Comp_topUI/Btn_Information");
        // Each refusal leaves the dialog open, so the field is retyped for the next attempt. The
        // current name, a rejected word, eleven characters and an empty value each get their own
        // message.
        ChangeName("小红");
        WaitFor("和当前昵称相同");
        play.Do("type UIRoot/MainUI/ChangeNameUI/UserNameInputField 你去死吧");
        play.Click("UIRoot/MainUI/ChangeNameUI/ChangeNameBtn");
        WaitFor("角色名不合法");
        play.Do("type UIRoot/MainUI/ChangeNameUI/UserNameInputField 一二三四五六七八九十一");
        play.Click("UIRoot/MainUI/ChangeNameUI/ChangeNameBtn");
        WaitFor("角色名超出了长度");
        play.Do("type UIRoot/MainUI/ChangeNameUI/UserNameInputField ");
        play.Click("UIRoot/MainUI/ChangeNameUI/ChangeNameBtn");
        WaitFor("不能为空！");
        play.Do("type UIRoot/MainUI/ChangeNameUI/UserNameInputField 小刚");
        play.Click("UIRoot/MainUI/ChangeNameUI/ChangeNameBtn");
        // A name held by the added role passes the client's checks but is refused by the server.
        // Neither the panel nor DataPool's localPlayer may change.
        string screen = WaitFor("修改名字失败");
        Assert.Contains(Info + "NameAndLevel/Name: 小红", screen);
        Assert.Equal("小红", DataPool.Instance.localPlayer.name);
    }
    // The camera stand-in's picture goes to the CDN and becomes the head on the profile and in the hall.
    [Fact]
    public void ChangeHeadFromTheCamera()
    {
        play.Guest("小红");
        play.Click("UIRoot/MainUI/Comp_topUI/Btn_Information");
        play.Click(Info + "HeadImage/HeadPicShow_C");
        play.Click(Menu + "Comp_Btn/Btn_Camera");
        string screen = WaitFor("头像修改成功");
        string head = "[image] http://127.0.0.1:" + (play.server.port + 3) + "/photos/" + play.server.roles[DataPool.Instance.LocalUID].info.portrait;
        screen = WaitFor(Info + "HeadImage/HeadPicShow_C: [button] " + head);
        // The hall's top bar must show the same image.
        Assert.Contains("UIRoot/MainUI/Comp_topUI/Img_HeadPic/head: [button] " + head, screen);
    }

    // Photos fill the album up to six, open in the album viewer, go after a confirmation and come back with the profile.
    [Fact]
    public void AlbumAddViewDelete()
    {
        play.Guest("小红");
        play.Click("UIRoot/MainUI/Comp_topUI/Btn_Information");
        // Slots are named Cmp_Item(Clone) and then #1 to #5. Each pass fills slot i through the
        // album action and waits for its photo.
        for (int i = 0; i < 6; i++)
        {
            play.Click(Info + "HeadPhotos/Cmp_Item(Clone)" + (i == 0 ? "" : "#" + i) + "/Comp_add");
            play.Click(Menu + "Comp_Btn/Btn_AlbumAction");
            WaitFor(Info + "HeadPhotos/Cmp_Item(Clone)" + (i == 0 ? "" : "#" + i) + "/Comp_photo: [image]");
        }
        // With six photos, no add slot remains.
        Assert.DoesNotContain("Comp_add", play.Do("screen"));
        play.Click(Info + "HeadPhotos/Cmp_Item(Clone)#2/Comp_photo");
        // The viewer is expected to list all six photos, #5 being the last.
        WaitFor("UIRoot/MainUI/AlbumUI/Scroll View/Content/Item(Clone)#5: [button] [image]");
        play.Click("UIRoot/MainUI/AlbumUI/Scroll View/Content/Item(Clone)#5");
        // Deleting slot #1 after the confirmation leaves five photos, so an add slot returns at
        // #5. After LogInAgain, photos at #0 to #4 and the add slot at #5 must come back.
        play.Click(Info + "HeadPhotos/Cmp_Item(Clone)#1/Comp_delete");
        WaitFor("确定删除该图片吗？");
        play.Click("UIRoot/Top/MessageBox/Btn_OK");
        WaitFor(Info + "HeadPhotos/Cmp_Item(Clone)#5/Comp_add");
        LogInAgain("小红");
        play.Click("UIRoot/MainUI/Comp_topUI/Btn_Information");
        string screen = WaitFor(Info + "HeadPhotos/Cmp_Item(Clone)#4/Comp_photo: [image]");
        Assert.Contains(Info + "HeadPhotos/Cmp_Item(Clone)#5/Comp_add", screen);
    }
    // A team of this player and another, seen from this player's team screen.
    Other Team(string name)
    {
        // The team is created first so TeamOf has a number for the other process to type. Both
        // screens must show the new member at row 1 before Team returns.
        play.Click("UIRoot/MainUI/Comp_BottonUI/Btn_CreateTeam");
        play.Click("UIRoot/MainUI/Create_Room/Ima_beijing/Btn_6renju");
        WaitFor("UIRoot/TeamUI/Comp_Center/listView/Comp_grid/0");
        Other other = play.Join(name);
        other.Do("type UIRoot/MainUI/Comp_topUI/Btn_JoinRoom/Comp_InputRoomID " + play.server.TeamOf(DataPool.Instance.LocalUID));
        other.Do("click UIRoot/MainUI/Comp_topUI/Btn_JoinRoom/Btn_Join");
        WaitFor("UIRoot/TeamUI/Comp_Center/listView/Comp_grid/1: [button] " + name);
        other.WaitFor("UIRoot/TeamUI/Comp_Center/listView/Comp_grid/1: [button] " + name);
        return other;
    }

    // Another player's head and album come with the profile a team member's row opens.
    [Fact]
    public void OtherPlayersProfileFromATeamRow()
    {
        play.Guest("小红");
        Other other = Team("小刚");
        // The other process adds a photo to its own album from its team screen. This has to finish
        // before this player opens its row.
        other.Do("click UIRoot/TeamUI/Comp_Center/listView/Comp_grid/1");
        other.WaitFor("UIRoot/TeamUI/MyInformationUI/HeadPhotos/Cmp_Item(Clone)/Comp_add");
        other.Do("click UIRoot/TeamUI/MyInformationUI/HeadPhotos/Cmp_Item(Clone)/Comp_add");
        other.WaitFor("UIRoot/TeamUI/PhotoMenuUI/VerticalLayout/Comp_Btn/Btn_Camera");
        other.Do("click UIRoot/TeamUI/PhotoMenuUI/VerticalLayout/Comp_Btn/Btn_Camera");
        other.WaitFor("相册修改成功");
        play.Click("UIRoot/TeamUI/Comp_Center/listView/Comp_grid/1");
        string screen = WaitFor("UIRoot/TeamUI/RoleInformationUI/HeadPhotos/Cmp_Item(Clone)/Comp_photo: [image]");
        Assert.Contains("UIRoot/TeamUI/RoleInformationUI/NameAndLevel/Name: 小刚", screen);
        // A player who is not yet a friend is offered the add button.
        Assert.Contains("UIRoot/TeamUI/RoleInformationUI/Buttons/AddFriendBtn", screen);
        play.Click("UIRoot/TeamUI/RoleInformationUI/HeadPhotos/Cmp_Item(Clone)");
        WaitFor("UIRoot/TeamUI/AlbumUI/Scroll View/Content/Item(Clone): [button] [image]");
    }

    // One's own row opens one's profile without the head change; a friend's opens the friend's profile.
    [Fact]
    public void ProfileRoutesByUid()
    {
        play.Guest("小红");
        Other other = Team("小刚");
        // This player's own row opens MyInformationUI, but from the team screen the head is not
        // offered as a button.
        play.Click("UIRoot/TeamUI/Comp_Center/listView/Comp_grid/0");
        string screen = WaitFor("UIRoot/TeamUI/MyInformationUI/NameAndLevel/Name: 小红");
        Assert.DoesNotContain("UIRoot/TeamUI/MyInformationUI/HeadImage/HeadPicShow_C: [button]", screen);
        play.Click("UIRoot/TeamUI/MyInformationUI/Buttons/CloseBtn");
        play.Click("UIRoot/TeamUI/Comp_Center/listView/Comp_grid/1");
        // The request is accepted on the other process. Reopening the row must then offer the
        // delete button instead of add.
        play.Click("UIRoot/TeamUI/RoleInformationUI/Buttons/AddFriendBtn");
        other.WaitFor("添加你为好友");
        other.Do("click UIRoot/Top/MessageBox/Btn_OK");
        WaitFor("已成为好友");
        play.Click("UIRoot/TeamUI/Comp_Center/listView/Comp_grid/1");
        screen = WaitFor("UIRoot/TeamUI/RoleInformationUI/Buttons/DeleteFriendBtn");
        Assert.Contains("UIRoot/TeamUI/RoleInformationUI/NameAndLevel/Name: 小刚", screen);
    }
    // The server's players, highest level first, each row with its level's tier, title and record.
    [Fact]
    public void RankingListsPlayersByLevel()
    {
        play.Guest("小红");
        // The three roles are ranked by level: 小李 at 12 comes first, 小刚 at 7 at #1, and the guest
        // at #2. For 小刚, 3 games with 1 win give 2 losses and a 33% rate, and its tier is expected
        // as 白银狼王Ⅱ.
        var gang = AddRole("小刚", 7);
        gang.totalTimes = 3;
        gang.totalWinTimes = 1;
        AddRole("小李", 12);
        play.Click("UIRoot/MainUI/Comp_BottonUI/Btn_Rank");
        const string List = "UIRoot/MainUI/RankUINew/Comp_Scroll/ListView/0(Clone)";
        string screen = WaitFor(List + "#2/NameBg/Text: 小红");
        Assert.Contains(List + "/NameBg/Text: 小李", screen);
        Assert.Contains(List + "/lev: 等级Lv.12", screen);
        Assert.Contains(List + "#1/NameBg/Text: 小刚", screen);
        Assert.Contains(List + "#1/honorLev: 白银狼王Ⅱ", screen);
        Assert.Contains(List + "#1/wolfHead: [image] baiyinLang", screen);
        Assert.Contains(List + "#1/lose: 负2", screen);
        Assert.Contains(List + "#1/winRate: 胜率33%", screen);
    }
}
