/*
 * Drives the hall's matching, team and room flows with the in-process player, plus extra players
 * started as separate host processes by play.Join. play.Do and Other.Do take the same console
 * commands, so helpers such as JoinByNumber accept either one as a Func. Results are read both
 * from the screen text and from the server's state. TeamOf and RoomOf give the number of a
 * player's team or room, and roles[uid].sid gives the world a role is on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Matching, teams and rooms from the hall, against the server stand-in in this process. The first player logs in on
// world server 10, the next on 11 (the one with fewer players).
[Collection("Game")]
public class MatchTests : IDisposable
{
    /// <summary>
    /// Join is a fragment under Main, so Main + Join + "Btn_Join" is the top bar's join button.
    /// </summary>
    const string Main = "UIRoot/MainUI/", Team = "UIRoot/TeamUI/", Join = "Comp_topUI/Btn_JoinRoom/";
    /// <summary>
    /// Team member rows are children named by index, so Grid + "1/..." is the second member.
    /// </summary>
    const string Grid = Team + "Comp_Center/listView/Comp_grid/";
    readonly Play play = new Play();

    public void Dispose()
    {
        play.Dispose();
    }

    string WaitFor(string text)
    {
        return play.WaitFor(text);
    }

    /// <summary>
    /// Read on each use, so it always means the in-process player's uid, never another process's.
    /// </summary>
    int Uid
    {
        get { return DataPool.Instance.LocalUID; }
    }

    /// <summary>
    /// Size is the player count as a string. It is used both in the button name and in the expected
    /// title; for example "9" gives Btn_9renju and a title beginning 9人.
    /// </summary>
    void CreateTeam(string size)
    {
        play.Click(Main + "Comp_BottonUI/Btn_CreateTeam");
        play.Click(Main + "Create_Room/Ima_beijing/Btn_" + size + "renju");
        WaitFor("Text_RoomName: " + size + "人");
    }

    /// <summary>
    /// Types the number and clicks join without waiting for any answer. Callers wait for the result
    /// on whichever runner they passed in.
    /// </summary>
    static void JoinByNumber(Func<string, string> run, int id)
    {
        run("type " + Main + Join + "Comp_InputRoomID " + id);
        run("click " + Main + Join + "Btn_Join");
    }

    // The match screen's exit cancels the nine-player match, so the twelve-player one is what ends in a room.
    [Fact]
    public void QuickMatchEndsInARoom()
    {
        play.Guest("甲");
        play.Click(Main + "Comp_Center/Btn_MasterHand/Btn_9renju");
        // The exit button must be showing before the click, since Click asserts an empty reply.
        WaitFor("MatchLoadingUI/Btn_Exit: [button] 退出匹配");
        play.Click("UIRoot/Top/MatchLoadingUI/Btn_Exit");
        play.Click(Main + "Comp_Center/Btn_GreenHand");
        string screen = WaitFor("Comp_itemLeft(Clone)/Comp_name/Lbl_name: 甲");
        // The room's type label shows it came from the second match, not the cancelled one.
        Assert.Contains("Text_jiaose: 12人屠边", screen);
        Assert.DoesNotContain("MatchLoadingUI", screen);
    }

    [Fact]
    public void CreatedTeamOpensForItsCreator()
    {
        play.Guest("甲");
        CreateTeam("9");
        string screen = WaitFor(Grid + "0/Comp_name/Lbl_name: 甲");
        // The title is the server's team number, two spaces, then the owner's room name.
        Assert.Contains("Comp_topUI/Lbl_name: " + play.server.TeamOf(Uid) + "  甲的房间", screen);
        Assert.Contains("Text_RoomName: 9人屠城局", screen);
    }

    // The team is on world 10, the joiner on 11: the game switches server and joins there.
    [Fact]
    public void TeamOnTheOtherWorldIsJoinedByNumber()
    {
        play.Guest("甲");
        CreateTeam("6");
        var other = play.Join("乙");
        // The second player logged in from another process, so its uid is found by name among the
        // server's roles.
        int uid = play.server.roles.Values.Single(r => r.info.name == "乙").uid;
        // Its world goes from 11 here to 10 after the join, which is the server switch the join
        // has to make.
        Assert.Equal("11", play.server.roles[uid].sid);
        JoinByNumber(other.Do, play.server.TeamOf(Uid));
        other.WaitFor(Grid + "1/Comp_name/Lbl_name: 乙");
        Assert.Equal("10", play.server.roles[uid].sid);
        WaitFor(Grid + "1/Comp_name/Lbl_name: 乙");
    }

    [Fact]
    public void JoiningByNumberIsRefused()
    {
        play.Guest("甲");
        // Three numbers each expect a different refusal. The server's answers are then sent by
        // hand: JOIN_TEAM_ANSWER with state 2 for a full room and, once inside a team,
        // EXIT_TEAM_ANSWER with state 1 for a failed exit.
        JoinByNumber(play.Do, 1);
        WaitFor("房间号过短");
        JoinByNumber(play.Do, 99);
        WaitFor("房间号不存在");
        JoinByNumber(play.Do, 109);
        WaitFor("Lbl_msg: 房间不存在");
        play.server.Execute("send " + Uid + " JOIN_TEAM_ANSWER {\"state\":2}");
        WaitFor("房间已满员");
        CreateTeam("6");
        play.server.Execute("send " + Uid + " EXIT_TEAM_ANSWER {\"state\":1}");
        // After the failed exit, the team screen's exit button must still be there.
        Assert.Contains(Team + "Comp_topUI/Btn_Exit", WaitFor("退出房间失败"));
    }

    // Members with name, level and head; a member's profile; the number shared; a member leaving is announced.
    [Fact]
    public void TeamRoomShowsItsMembers()
    {
        play.Guest("甲");
        CreateTeam("12");
        int team = play.server.TeamOf(Uid);
        var other = play.Join("乙");
        // The portrait is set on the server before the join, so the row's head image is expected
        // as headman.
        play.server.roles.Values.Single(r => r.info.name == "乙").info.portrait = "male";
        JoinByNumber(other.Do, team);
        string screen = WaitFor("乙加入房间");
        Assert.Contains(Grid + "1/Comp_Lvl/Lbl_lvl: 1", screen);
        Assert.Contains(Grid + "1/Comp_HeadPic/Mask: [image] headman", screen);
        play.Click(Grid + "1");
        WaitFor(Team + "RoleInformationUI/NameAndLevel/Name: 乙");
        play.Click(Team + "Comp_BottonUI/List_Btn/Btn_Share");
        // Single fails if sharing left no file, or more than one.
        string shared = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "share"), "*.txt").Single();
        Assert.Contains("房号:" + team, File.ReadAllText(shared));
        other.Do("click " + Team + "Comp_topUI/Btn_Exit");
        // The leaving member's row must be gone by the time the leave message shows.
        Assert.DoesNotContain(Grid + "1/Comp_name/Lbl_name: 乙", WaitFor("乙退出房间"));
    }

    // Only the owner may cancel; the match takes the whole team to one table.
    [Fact]
    public void OwnerMatchesTheTeamIntoARoom()
    {
        play.Guest("甲");
        CreateTeam("6");
        var other = play.Join("乙");
        JoinByNumber(other.Do, play.server.TeamOf(Uid));
        WaitFor("乙加入房间");
        play.Click(Team + "Comp_BottonUI/List_Btn/Btn_Matching");
        // Only the owner's match screen offers the exit button; the member waits without one.
        Assert.Contains("MatchLoadingUI/Btn_Exit: [button]", WaitFor("正在匹配..."));
        Assert.DoesNotContain("MatchLoadingUI/Btn_Exit: [button]", other.WaitFor("正在匹配..."));
        // Each player must see the other in the left column of one table.
        WaitFor("Comp_itemLeft(Clone)#1/Comp_name/Lbl_name: 乙");
        other.WaitFor("Comp_itemLeft(Clone)/Comp_name/Lbl_name: 甲");
        // After the match the server reports team 0 for the owner.
        Assert.Equal(0, play.server.TeamOf(Uid));
    }

    // The owner invites an online friend twice: refused, then accepted.
    [Fact]
    public void InvitedFriendRefusesThenJoins()
    {
        play.Guest("甲");
        var other = play.Join("乙");
        var friend = play.server.roles.Values.Single(r => r.info.name == "乙");
        // Friendship is written into both roles on the server before the team exists, so the
        // friend list has the entry when it opens.
        play.server.roles[Uid].friends.Add(friend.uid);
        friend.friends.Add(Uid);
        CreateTeam("9");
        play.Click(Team + "Comp_BottonUI/List_Btn/Btn_Friend");
        const string invite = Team + "FriendUI/listView/Comp_grid/0(Clone)/Btn_Invited";
        WaitFor(invite + ": [button] 邀请");
        // After a click the invite button's label changes. The later second click sends the invite
        // again after the refusal.
        play.Click(invite);
        WaitFor(invite + ": [button] 已邀请");
        other.WaitFor("甲</color>邀请你进入房间，是否进入？");
        other.Do("click UIRoot/Top/MessageBox/Btn_Cancel");
        WaitFor("乙拒绝加入队伍");
        play.Click(invite);
        other.WaitFor("邀请你进入房间");
        other.Do("click UIRoot/Top/MessageBox/Btn_OK");
        other.WaitFor(Grid + "1/Comp_name/Lbl_name: 乙");
        WaitFor("乙同意加入队伍");
    }

    // Nothing in the game opens the form; its ShowUI does.
    [Fact]
    public void CustomRoomFormChecksThenCreates()
    {
        play.Guest("甲");
        // Once opened, the form is checked in order. An empty name is refused first; then two
        // chosen special roles are refused and three are accepted.
        CreateRoomUI.ShowUI(null);
        const string form = Main + "CreateRoomUI/";
        WaitFor(form + "Btn_back");
        play.Click(form + "Btn_create");
        WaitFor("名字不能为空");
        play.Do("type " + form + "Comp_InputRoomName 狼窝");
        play.Click(form + "Comp_chooseRole/Toggle_seer");
        play.Click(form + "Comp_chooseRole/Toggle_huntsman");
        play.Click(form + "Btn_create");
        WaitFor("选择神职数量不正确");
        play.Click(form + "Comp_chooseRole/Toggle_sorceress");
        play.Click(form + "Btn_create");
        string screen = WaitFor("Comp_itemLeft(Clone)/Comp_name/Lbl_name: 甲");
        // The right column's fifth seat is expected to be labelled 9.
        Assert.Contains("Comp_itemRight(Clone)#4: [button] 9", screen);
        Assert.Contains("房间号：" + play.server.RoomOf(Uid), screen);
    }

    // A team is there again after a drop; a room on the other world is entered by its number.
    [Fact]
    public void TeamAfterLoggingInAgainAndRoomByNumber()
    {
        play.Guest("甲");
        var other = play.Join("乙");
        // The second player starts a match first, so a room exists on its world for the last step.
        other.Do("click " + Main + "Comp_Center/Btn_GreenHand");
        CreateTeam("6");
        int team = play.server.TeamOf(Uid);
        // Drop ends the player's connection from the server side. Confirming the error logs in
        // again, and the team screen must come back with the same number.
        play.server.Drop(Uid);
        WaitFor("网络已断开，点击确认重新登录.");
        play.Click("UIRoot/Top/GameError/Btn_OK");
        WaitFor(Team + "Comp_topUI/Lbl_name: " + team + "  甲的房间");
        play.Click(Team + "Comp_topUI/Btn_Exit");
        WaitFor(Main + "Comp_topUI/Lbl_name: 甲");
        // Waiting for the welcome on the other process means its room exists before its number is
        // looked up.
        other.WaitFor("欢迎乙进入");
        JoinByNumber(play.Do, play.server.RoomOf(play.server.roles.Values.Single(r => r.info.name == "乙").uid));
        WaitFor("Comp_itemLeft(Clone)#1/Comp_name/Lbl_name: 甲");
    }

    // A drop during a game keeps the seat. Logging in again on the emptier world switches back to the table's.
    [Fact]
    public void GameIsResumedAfterLoggingInAgain()
    {
        const string ready = "UIRoot/RoomUI/Comp_waitingbuttonUI/Btn_ready";
        play.Guest("甲");
        play.Click(Main + "Comp_Center/Btn_MasterHand/Btn_6renju");
        play.Click(Main + "GreenhandUI/Ima_One/But_SkipOne");
        WaitFor("MasterNumText: 房间号：");
        int room = play.server.RoomOf(Uid);
        // Enumerable.Range(2, 5) gives 客2 to 客6, five players who fill the six-seat room with the
        // first. ToList makes all of them log in before any of them joins.
        foreach (var other in Enumerable.Range(2, 5).Select(n => play.Join("客" + n)).ToList())
        {
            JoinByNumber(other.Do, room);
            other.WaitFor("房间号：" + room);
            // Every joiner readies. Only then is the owner's prompt to start expected.
            other.Do("click " + ready);
        }
        WaitFor("房主请在20秒内开始游戏！");
        play.Click(ready);
        WaitFor("ConfirmJobUI/Text: 你的身份是");
        // After the drop and confirmation, the game must return to the same room number with role
        // images showing, and the server must have the role back on world 10.
        play.server.Drop(Uid);
        WaitFor("网络已断开，点击确认重新登录.");
        play.Click("UIRoot/Top/GameError/Btn_OK");
        Assert.Contains("MasterNumText: 房间号：" + room, WaitFor("Comp_itemLeft(Clone)/Comp_job/Img_job: [image]"));
        Assert.Equal("10", play.server.roles[Uid].sid);
    }
}
