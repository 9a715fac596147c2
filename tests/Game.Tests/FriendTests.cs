using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The friend and report jobs, with the other players as host processes.
[Collection("Game")]
public class FriendTests : IDisposable
{
    const string Main = "UIRoot/MainUI/", Team = "UIRoot/TeamUI/", Box = "UIRoot/Top/MessageBox/";
    const string List = "FriendUI/listView/Comp_grid/0(Clone)", Member = Team + "Comp_Center/listView/Comp_grid/";
    const string Room = "UIRoot/RoomUI/", Seat = Room + "listView/Comp_gridLeft/Comp_itemLeft(Clone)", Popup = Room + "NotesIdentity2UI/";
    const string Report = Room + "InformFriendUI/", Result = Room + "SettlementUI/", Row = "/Comp_playerList/Comp_playerItem(Clone)/";
    readonly Play play = new Play();

    public void Dispose()
    {
        play.Dispose();
    }

    string WaitFor(string text)
    {
        return play.WaitFor(text);
    }

    int Uid(string name)
    {
        lock (play.server)
        {
            return play.server.roles.Values.First(r => r.info.name == name).uid;
        }
    }

    void Befriend(string name)
    {
        lock (play.server)
        {
            play.server.roles[DataPool.Instance.LocalUID].friends.Add(Uid(name));
            play.server.roles[Uid(name)].friends.Add(DataPool.Instance.LocalUID);
        }
    }

    // Whether the object at PATH, made by the game, is shown: the online dots are blank prefab children.
    static bool Shown(string path)
    {
        return Engine.roots.First(g => g.name == "UIRoot").transform.Find(path.Substring("UIRoot/".Length)).gameObject.activeInHierarchy;
    }

    // This player opens a team from the hall and the other joins it by its number.
    void OpenTeam(Other other)
    {
        play.Click(Main + "Comp_BottonUI/Btn_CreateTeam");
        play.Click(Main + "Create_Room/Ima_beijing/Btn_6renju");
        WaitFor("甲的房间");
        other.Do("type UIRoot/MainUI/Comp_topUI/Btn_JoinRoom/Comp_InputRoomID " + play.server.TeamOf(DataPool.Instance.LocalUID));
        other.Do("click UIRoot/MainUI/Comp_topUI/Btn_JoinRoom/Btn_Join");
        WaitFor(Member + "1: [button] 乙");
    }

    // Both players match into one table: this one in seat 1, the other in seat 2.
    void Match(Other other)
    {
        play.Click(Main + "Comp_Center/Btn_GreenHand");
        WaitFor(Seat + "/Comp_name/Lbl_name: 甲");
        other.Do("click UIRoot/MainUI/Comp_Center/Btn_GreenHand");
        WaitFor(Seat + "#1/Comp_name/Lbl_name: 乙");
    }

    // The round ends with this player on the winning side and the other on the losing one.
    void EndGame()
    {
        int room = play.server.RoomOf(DataPool.Instance.LocalUID);
        play.server.Execute("send room:" + room + " END_GAME_NOTIFY {\"win\":0,\"winPlayers\":[" + DataPool.Instance.LocalUID
            + "],\"players\":[{\"uid\":" + DataPool.Instance.LocalUID + ",\"job\":2},{\"uid\":" + Uid("乙") + ",\"job\":1,\"deadReason\":3}]}");
        WaitFor(Result + "werewolfCamp" + Row + "Lbl_Name: 乙");
    }

    [Fact]
    public void FriendListShowsWhoIsOnline()
    {
        play.Guest("甲");
        Other b = play.Join("乙");
        Befriend("乙");
        play.Click(Main + "Comp_BottonUI/Btn_Friends");
        Assert.Contains(Main + List + "/Btn_Delete: [button]", WaitFor(Main + List + "/Name: 乙"));
        FindFriendUI.ShowUI();
        WaitFor("FindFriendUI/listView/Comp_grid/0(Clone)/Name: 乙");
        play.Click(Main + "FindFriendUI/CloseBtn");
        play.Until(() => Shown(Main + List + "/LineState/0") && !Shown(Main + List + "/LineState/1"));
        play.server.Drop(Uid("乙"));
        play.Until(() => Shown(Main + List + "/LineState/1") && !Shown(Main + List + "/LineState/0"));
        b.WaitFor("网络已断开，点击确认重新登录.");
        b.Do("click UIRoot/Top/GameError/Btn_OK");
        play.Until(() => Shown(Main + List + "/LineState/0"));
    }

    // A request from a stranger's profile: refused from the live dialog, then agreed from the apply tab.
    [Fact]
    public void FriendRequestIsRefusedThenAgreed()
    {
        play.Guest("甲");
        Other b = play.Join("乙");
        OpenTeam(b);
        play.Click(Member + "1");
        play.Click(Team + "RoleInformationUI/Buttons/AddFriendBtn");
        WaitFor("请求添加好友发送成功");
        b.WaitFor(Box + "Lbl_msg: <color=#FF4747>甲</color>添加你为好友，是否同意？");
        b.Do("click " + Box + "Btn_Cancel");
        WaitFor("<color=#D1FF00>乙</color>不同意成为您的好友");
        play.Click(Member + "1");
        play.Click(Team + "RoleInformationUI/Buttons/AddFriendBtn");
        b.WaitFor(Box + "Lbl_msg");
        b.Do("click UIRoot/TeamUI/Comp_topUI/Btn_Exit");
        b.WaitFor("Btn_Friends");
        b.Do("click UIRoot/MainUI/Comp_BottonUI/Btn_Friends");
        b.WaitFor("Btn_Friend: [on]");
        b.Do("toggle UIRoot/MainUI/FriendUI/Toggles/Btn_ApplyFriend on");
        b.WaitFor(List + "/Name: 甲");
        b.Do("click UIRoot/MainUI/" + List + "/Btn_Agree");
        b.WaitFor("处理成功");
        WaitFor("您与<color=#D1FF00>乙</color>已成为好友");
        b.Do("toggle UIRoot/MainUI/FriendUI/Toggles/Btn_Friend on");
        b.WaitFor(List + "/Name: 甲");
        play.Click(Team + "Comp_BottonUI/List_Btn/Btn_Friend");
        WaitFor(Team + List + "/Name: 乙");
    }

    // From the list row, then from the friend's profile; the other side's list loses it too.
    [Fact]
    public void DeletedFriendLeavesBothLists()
    {
        play.Guest("甲");
        Other b = play.Join("乙");
        Befriend("乙");
        play.Click(Main + "Comp_BottonUI/Btn_Friends");
        WaitFor(Main + List + "/Name: 乙");
        play.Click(Main + List + "/Btn_Delete");
        Assert.DoesNotContain("Name: 乙", WaitFor("好友删除成功"));
        b.Do("click UIRoot/MainUI/Comp_BottonUI/Btn_Friends");
        Assert.DoesNotContain("Name: 甲", b.WaitFor("Btn_Friend: [on]"));
        Befriend("乙");
        play.Click(Main + "FriendUI/CloseBtn");
        play.Click(Main + "Comp_BottonUI/Btn_Friends");
        WaitFor(Main + List + "/Name: 乙");
        play.Click(Main + List + "/HeadPic/HeadPicShow_C");
        play.Click(Main + "RoleInformationUI/Buttons/DeleteFriendBtn");
        play.Until(() => !play.Do("screen").Contains("Name: 乙"));
    }

    // From a seat's popup, then refused there for a friend; at the end of the round refused for one's own row and,
    // by the server, for a friend.
    [Fact]
    public void AddingFromTheTableAndTheResults()
    {
        play.Guest("甲");
        Other b = play.Join("乙");
        Match(b);
        play.Click(Seat + "#1");
        play.Click(Popup + "Comp_Window/Buttons/Btn_AddFriend");
        WaitFor("请求添加好友发送成功");
        b.WaitFor(Box + "Btn_OK");
        b.Do("click " + Box + "Btn_OK");
        WaitFor("您与<color=#D1FF00>乙</color>已成为好友");
        play.Click(Popup + "Comp_Window/Buttons/Btn_AddFriend");
        WaitFor("对方已经是你好友，不需要重复添加");
        EndGame();
        play.Click(Result + "goodPersonCamp" + Row + "But_addFriend");
        WaitFor("无法将自己添加为好友");
        play.Click(Result + "werewolfCamp" + Row + "But_addFriend");
        WaitFor("请求添加好友发送失败");
    }

    // From a seat's popup with a reason of one's own; once a room, so refused again from the results, which also
    // refuse one's own row.
    [Fact]
    public void ReportingAPlayerOncePerRoom()
    {
        play.Guest("甲");
        Other b = play.Join("乙");
        Match(b);
        play.Click(Seat + "#1");
        play.Click(Popup + "But_Lists/But_Inform");
        play.Click(Report + "InformFriend/Tog_reason6");
        play.Do("type " + Report + "Input_Reason 挂机");
        play.Click(Report + "Btn_Lists/But_OK");
        WaitFor("您已举报玩家乙,\\n我们会在收到举报后的3个工作日内进行核实");
        play.Click(Report + "But_Close");
        EndGame();
        play.Click(Result + "goodPersonCamp" + Row + "But_Inform");
        WaitFor("无法举报自己");
        play.Click(Result + "werewolfCamp" + Row + "But_Inform");
        play.Click(Report + "Btn_Lists/But_OK");
        WaitFor("您已举报该玩家");
    }

    [Fact]
    public void SearchFindsPlayersByNameToViewAndAdd()
    {
        play.Guest("甲");
        Other b = play.Join("乙");
        FindFriendUI.ShowUI();
        play.Do("type UIRoot/MainUI/FindFriendUI/InputField 乙");
        play.Click("UIRoot/MainUI/FindFriendUI/FindFriend");
        WaitFor("Comp_grid/0(Clone)/Level: Lv1");
        play.Click("UIRoot/MainUI/FindFriendUI/listView/Comp_grid/0(Clone)/AddFriendBtn");
        WaitFor("请求添加好友发送成功");
        b.WaitFor(Box + "Lbl_msg: <color=#FF4747>甲</color>添加你为好友，是否同意？");
        play.Click("UIRoot/MainUI/FindFriendUI/listView/Comp_grid/0(Clone)");
        WaitFor("FindFriendUI/RoleInformationUI/NameAndLevel/Name: 乙");
    }

    // The follower is on world 10, the friend on 11: the game moves to 11 and follows there; then on the same server,
    // where a friend in no team or room cannot be followed.
    [Fact]
    public void FollowingAFriendJoinsTheirTeam()
    {
        play.Guest("甲");
        Other b = play.Join("乙");
        Befriend("乙");
        b.Do("click UIRoot/MainUI/Comp_BottonUI/Btn_CreateTeam");
        b.Do("click UIRoot/MainUI/Create_Room/Ima_beijing/Btn_6renju");
        b.WaitFor("乙的房间");
        GameBackend.TryFollowPerson("11", Uid("乙"));
        WaitFor(Member + "1: [button] 甲");
        Assert.Equal("11", DataPool.Instance.GameServerInfo.serverId);
        play.Click(Team + "Comp_topUI/Btn_Exit");
        WaitFor("Btn_Friends");
        GameBackend.TryFollowPerson("11", Uid("乙"));
        WaitFor(Member + "1: [button] 甲");
        b.Do("click UIRoot/TeamUI/Comp_topUI/Btn_Exit");
        play.Click(Team + "Comp_topUI/Btn_Exit");
        WaitFor("Btn_Friends");
        GameBackend.TryFollowPerson("11", Uid("乙"));
        WaitFor("跟随失败");
    }
}
