/*
 * Drives the pre-game room screen end to end. Each test builds a table through Table (or, in the
 * chat test, through its own host), seats other players through Seat and Enter, and checks each
 * side's screen dump. The room field ties these steps together: Enter, Send and the seat checks
 * all need the number read once the master's table exists. Send pushes server notices into that
 * room to reach states no click produces, such as a player entering without a seat or a game
 * already running.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The room before the game (RoomUI), against the server stand-in in this process, with other players as host processes.
[Collection("Game")]
public class RoomTests : IDisposable
{
    const string Room = "UIRoot/RoomUI/", Ready = Room + "Comp_waitingbuttonUI/Btn_ready", Leave = Room + "Comp_waitingbuttonUI/Btn_leave";
    const string Setting = Room + "SettingUI/", Chat = Room + "Comp_chat/", Hall = "Comp_topUI/Lbl_name: ";
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own Play, released in
    /// Dispose.
    /// </summary>
    readonly Play play = new Play();
    /// <summary>
    /// Room number of the current table. It stays zero until Table or the chat test sets it, and
    /// Enter and Send build their commands from it.
    /// </summary>
    int room;

    public void Dispose()
    {
        play.Dispose();
    }

    // A new guest quick-matches a six-seat table (the guide's skip) and sits alone at seat 1 as its master.
    string Table(string name)
    {
        play.Guest(name);
        play.Click("UIRoot/MainUI/Comp_Center/Btn_MasterHand/Btn_6renju");
        play.Click("UIRoot/MainUI/GreenhandUI/Ima_One/But_SkipOne");
        // The room-number label shows only once the table is open, so the server lookup below runs
        // after the room exists.
        string screen = play.WaitFor("MasterNumText: 房间号：");
        // The number comes from the server by the local uid rather than from the screen text.
        room = play.server.RoomOf(DataPool.Instance.LocalUID);
        return screen;
    }

    // Another player types the room's number in the hall.
    Other Seat(string name)
    {
        Other other = play.Join(name);
        Enter(other.Do);
        return other;
    }

    /// <summary>
    /// Takes the runner as a function so the same steps serve another process (other.Do) and the
    /// in-process player (play.Do, when the old master walks back in). It ends once the runner's
    /// screen shows the room number.
    /// </summary>
    void Enter(Func<string, string> run)
    {
        run("type UIRoot/MainUI/Comp_topUI/Btn_JoinRoom/Comp_InputRoomID " + room);
        run("click UIRoot/MainUI/Comp_topUI/Btn_JoinRoom/Btn_Join");
        Play.Until(run, "房间号：" + room);
    }

    static RoomUI Ui
    {
        // Looked up again on each read, so it always follows the RoomUI under the current UIRoot;
        // First throws if no root has that name.
        get { return Engine.roots.First(g => g.name == "UIRoot").transform.Find("RoomUI").GetComponent<RoomUI>(); }
    }

    // Whether a seat shows a mark that is a bare object in place of the prefab's picture.
    static bool Shown(int seat, string mark)
    {
        // Reads the live object's own active flag instead of a screen dump; the list is indexed
        // with the seat number as given.
        return Ui.playerClickButtonList[seat].transform.Find(mark).gameObject.activeSelf;
    }

    static string Seat(int n)
    {
        // Seats 1 to 3 are in the left grid and 4 to 6 in the right. Within a grid the first item
        // has no suffix and the next two take "#1" and "#2". For example, seat 5 picks the right
        // grid and (5 - 1) % 3 = 1, giving "Comp_itemRight(Clone)#1".
        return Room + "listView/" + (n <= 3 ? "Comp_gridLeft/Comp_itemLeft(Clone)" : "Comp_gridRight/Comp_itemRight(Clone)") + ((n - 1) % 3 == 0 ? "" : "#" + (n - 1) % 3);
    }

    void Send(string command, string json)
    {
        // The console reply must begin with "sent". If room has not been set yet, the command is
        // built for room 0.
        Assert.StartsWith("sent", play.server.Execute("send room:" + room + " " + command + " " + json));
    }

    [Fact]
    public void TheTableShowsItsNumberSeatsAndWhoComesAndGoes()
    {
        string screen = Table("房主");
        Assert.Contains(Seat(1) + "/Comp_name/Lbl_name: 房主", screen);
        // The expected text holds a literal backslash and n between the two lines of the welcome
        // message.
        Assert.Contains("欢迎房主进入" + room + "号房间\\n6人局为屠城模式", screen);
        Assert.Contains("Btn_ready: [button] 开始", screen);
        Assert.DoesNotContain("Btn_endSpeak", screen);
        Other guest = Seat("客人");
        // The guest's check runs only after its own seat 2 appears, and by then the master must
        // already be shown in seat 1.
        Assert.Contains(Seat(1) + "/Comp_name/Lbl_name: 房主", guest.WaitFor(Seat(2) + "/Comp_name/Lbl_name: 客人"));
        Assert.Contains("Btn_ready: [button] 准备", guest.Do("screen"));
        Assert.Contains(Seat(2) + "/Comp_name/Lbl_name: 客人", play.WaitFor("2号玩家进入房间"));
        // One who came in without a seat leaves, and the master the notice names takes over.
        int guestUid = play.server.roles.Values.First(r => r.info.name == "客人").info.uid;
        // The sitMap lists the two seated uids with values 10 and 20, and uid 9 appears in none of
        // its entries.
        Send("ENTER_ROOM_NOTIFY", "{\"role\":{\"uid\":9,\"name\":\"旁观\"},\"sitMap\":[{\"key\":" + DataPool.Instance.LocalUID + ",\"value\":10},{\"key\":" + guestUid + ",\"value\":20}]}");
        Send("EXIT_ROOM_NOTIFY", "{\"roleId\":9,\"masterPid\":" + guestUid + "}");
        // The guest's button now carries the label the master had at the start.
        guest.WaitFor("Btn_ready: [button] 开始");
        guest.Do("click " + Leave);
        // Once the master's screen reports seat 2 leaving, seat 2 has no name left under it.
        Assert.DoesNotContain(Seat(2) + "/Comp_name", play.WaitFor("2号玩家离开房间"));
    }

    [Fact]
    public void ReadyAndCancelShowOnTheSeat()
    {
        Table("房主");
        Other guest = Seat("客人");
        play.WaitFor("2号玩家进入房间");
        Assert.False(Shown(2, "Comp_reday"));
        guest.Do("click " + Ready);
        Assert.DoesNotContain("Btn_ready", guest.WaitFor("Btn_cancelReady: [button]"));
        // Shown reads the in-process objects without waiting, so the half-second pause lets the
        // ready state reach them first.
        play.Do("wait 0.5");
        Assert.True(Shown(2, "Comp_reday"));
        guest.Do("click " + Room + "Comp_waitingbuttonUI/Btn_cancelReady");
        Assert.DoesNotContain("Btn_cancelReady", guest.WaitFor("Btn_ready: [button] 准备"));
        play.Do("wait 0.5");
        Assert.False(Shown(2, "Comp_reday"));
    }

    [Fact]
    public void TheMasterStartsOnlyAFullReadyTable()
    {
        Table("房主");
        // A master alone at the table gets only the prompt that everyone must get ready.
        play.Click(Ready);
        play.WaitFor("请所有玩家做好准备！");
        // Range(2, 5) yields 2 to 6, so five guests named 客人2 to 客人6 take seats 2 to 6 in order.
        Other[] guests = Enumerable.Range(2, 5).Select(n => Seat("客人" + n)).ToArray();
        // Only seats 2 to 5 get ready; guests[4], in seat 6, stays unready for the check below.
        guests.Take(4).ToList().ForEach(g => g.Do("click " + Ready));
        play.WaitFor(Seat(6) + "/Comp_name/Lbl_name: 客人6");
        play.Do("wait 0.5");
        play.Click(Ready);
        // With one seat unready, the master's start again brings the ready prompt and not the
        // start tip.
        Assert.DoesNotContain("房主请在20秒内开始游戏！", play.WaitFor("请所有玩家做好准备！"));
        guests[4].Do("click " + Ready);
        play.WaitFor("Lbl_chatTips: 房主请在20秒内开始游戏！");
        play.Click(Ready);
        play.WaitFor("ConfirmJobUI/Text: 你的身份是");
        Assert.Contains("你的身份是", guests[0].WaitFor("ConfirmJobUI/Text"));
    }

    [Fact]
    public void OnlyTheMasterKicks()
    {
        Table("房主");
        Other guest = Seat("客人");
        guest.Do("click " + Seat(1));
        // The guest's popup on the master's seat is waited for by its add-friend button and has no
        // kick button.
        Assert.DoesNotContain("Btn_KickPlayer", guest.WaitFor(Room + "NotesIdentity2UI/Comp_Window/Buttons/Btn_AddFriend"));
        play.WaitFor("2号玩家进入房间");
        play.Click(Seat(2));
        play.Click(Room + "NotesIdentity2UI/Comp_Window/Buttons/Btn_KickPlayer");
        Assert.Contains("2号玩家离开房间", play.WaitFor("玩家已被踢出！"));
        // The kicked guest ends up back in the hall, whose top bar shows its name.
        guest.WaitFor(Hall + "客人");
    }

    [Fact]
    public void OnlyTheDeadLeaveARunningGame()
    {
        Table("房主");
        Other guest = Seat("客人");
        // The master leaves first, which hands the table to the guest; the guest's button then
        // reads as a master's.
        play.Click(Leave);
        play.WaitFor(Hall + "房主");
        Assert.Contains("Btn_ready: [button] 开始", guest.WaitFor("1号玩家离开房间"));
        Enter(play.Do);
        // The game is started by notices alone, since only two players are seated.
        Send("BEGIN_GAME_NOTIFY", "{}");
        Send("EXEC_GAME_NOTIFY", "{\"data\":{\"operProcess\":23,\"countdown\":5}}");
        play.WaitFor("Comp_dayNum");
        play.Click(Room + "Setting");
        play.Click(Setting + "ExitRoomBtn");
        // A living player's exit is refused. After the death notice names the local uid, the same
        // exit button leads back to the hall.
        play.WaitFor("死亡后才可退出房间");
        Send("EXEC_GAME_NOTIFY", "{\"data\":{\"operProcess\":12,\"countdown\":10,\"day\":1,\"data\":{\"deadUser\":[" + DataPool.Instance.LocalUID + "],\"hasSkill\":0}}}");
        play.WaitFor("1号玩家死亡");
        play.Click(Setting + "ExitRoomBtn");
        play.WaitFor(Hall + "房主");
    }

    [Fact]
    public void SettingsAreKeptAndHideTheRoles()
    {
        Assert.DoesNotContain("SettingUI", Table("房主"));
        play.Click(Room + "Setting");
        // By default, audio is on and hiding roles is off.
        Assert.Contains(Setting + "Toggles/Comp_HideIdentity/Toggle_HideIdentity: [off]", play.WaitFor(Setting + "Toggles/Comp_Audio/Toggle_Audio: [on]"));
        play.Do("toggle " + Setting + "Toggles/Comp_Audio/Toggle_Audio off");
        play.Do("toggle " + Setting + "Toggles/Comp_Music/Toggle_BackgroundMusic off");
        // After both sound toggles are turned off, PlayerPrefs hold 1, 1 and 0 under the three
        // keys; hiding has not been touched yet.
        Assert.Equal(new[] { 1, 1, 0 }, new[] { "SoundOnOff", "BGSoundOnOff", "HideID" }.Select(PlayerPrefs.GetInt));
        Send("BEGIN_GAME_NOTIFY", "{}");
        play.Do("toggle " + Setting + "Toggles/Comp_HideIdentity/Toggle_HideIdentity on");
        Assert.Equal(1, PlayerPrefs.GetInt("HideID"));
        // With the role dealt while hiding is on, seat 1 shows neither the role's label nor its
        // image.
        Send("JOB_DATA_NOTIFY", "{\"job\":10}");
        string screen = play.WaitFor("ConfirmJobUI/Text: 你的身份是");
        Assert.DoesNotContain(Seat(1) + "/Text: 平", screen);
        Assert.DoesNotContain("xiaopingMing", screen);
        play.Do("toggle " + Setting + "Toggles/Comp_HideIdentity/Toggle_HideIdentity off");
        // Turning hiding off brings both back, and turning it on again removes the label from a
        // fresh dump.
        Assert.Contains(Seat(1) + "/Text: 平", play.WaitFor(Seat(1) + "/Comp_job/Img_job: [image] xiaopingMing"));
        play.Do("toggle " + Setting + "Toggles/Comp_HideIdentity/Toggle_HideIdentity on");
        Assert.DoesNotContain(Seat(1) + "/Text: 平", play.Do("screen"));
        // A click on the empty area closes the settings screen.
        play.Click(Setting + "EmptyClick");
        Assert.DoesNotContain("SettingUI", play.Do("screen"));
    }

    // The in-process player's chat service reads the checkout's GameConfig360.txt, so both talkers are host processes.
    [Fact]
    public void ChatShowsFilteredOnTheSendersSeat()
    {
        Other host = play.Join("甲");
        host.Do("click UIRoot/MainUI/Comp_Center/Btn_MasterHand/Btn_6renju");
        host.Do("click UIRoot/MainUI/GreenhandUI/Ima_One/But_SkipOne");
        // This player sits at no table here, so the number is parsed from the host's screen as the
        // run of digits after the label.
        room = int.Parse(Regex.Match(host.WaitFor("房间号："), "房间号：([0-9]+)").Groups[1].Value);
        Other guest = Seat("乙");
        guest.Do("click " + Chat + "Btn_send");
        // An empty message is refused on the sender's own screen.
        guest.WaitFor("发送不能为空");
        guest.Do("type " + Chat + "Input_chatData 你好 傻逼");
        guest.Do("click " + Chat + "Btn_send");
        // The host sees the message on seat 2 with its second word masked as two asterisks.
        host.WaitFor(Seat(2) + "/Comp_chatContent/Lbl_chatContent: 你好 **");
    }

    // The host's click presses and releases at once: the press is held here as the event system would.
    [Fact]
    public void PushToTalkRaisesTheMicAndMarksTheSeat()
    {
        Table("房主");
        // The listener is fetched directly so that down and up can be sent as separate events,
        // with waits in between.
        uEventListener button = Engine.roots.First(g => g.name == "UIRoot").transform.Find("RoomUI/Comp_waitingbuttonUI/Btn_pressAndSpeak").GetComponent<uEventListener>();
        button.OnPointerDown(new PointerEventData());
        play.Do("wait 0.5");
        // Between press and release, the room is marked as speaking and seat 1 shows its trumpet;
        // the release clears both.
        Assert.True(Ui.speaking);
        Assert.True(Shown(1, "Img_trumpet"));
        button.OnPointerUp(new PointerEventData());
        play.Do("wait 0.5");
        Assert.False(Ui.speaking);
        Assert.False(Shown(1, "Img_trumpet"));
    }

    [Fact]
    public void InviteAFriendAndShareTheTable()
    {
        Table("房主");
        Other friend = Seat("朋友");
        play.WaitFor("2号玩家进入房间");
        play.Click(Seat(2));
        play.Click(Room + "NotesIdentity2UI/Comp_Window/Buttons/Btn_AddFriend");
        friend.WaitFor("添加你为好友，是否同意？");
        // The friend accepts the request and leaves; the master's friend list then offers it an
        // invite button.
        friend.Do("click UIRoot/Top/MessageBox/Btn_OK");
        friend.Do("click " + Leave);
        play.WaitFor("2号玩家离开房间");
        play.Click(Room + "InviteAndShare/Btn_Invite");
        play.WaitFor("Btn_Invited: [button] 邀请");
        // The first item of the friend list is the one invited.
        play.Click(Room + "FriendUI/listView/Comp_grid/0(Clone)/Btn_Invited");
        friend.WaitFor("邀请你进入房间，是否进入？");
        friend.Do("click UIRoot/Top/MessageBox/Btn_OK");
        friend.WaitFor("房间号：" + room);
        play.WaitFor("朋友同意加入队伍");
        play.Click(Room + "InviteAndShare/Btn_Share");
        play.Do("wait 0.2");
        // Share writes a text file under persistentDataPath/share. Single requires exactly one
        // such file, and its first two lines are checked.
        string[] shared = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "share"), "*.txt");
        Assert.StartsWith("Wechat\n我的战绩\n", File.ReadAllText(shared.Single()));
    }
}
