/*
 * Plays a game round at a six-seat table. Table seats this player as master in seat 1 and five
 * host processes in seats 2 to 6, each named by its position in a six-character string; Begin adds
 * the role grab. Phases and events are pushed through Send and Phase, while At, WaitFor and Tap
 * route each step to the seat that must act. Uid, Role and Having read the server's records so
 * tests can pick seats by their dealt role. Acted and Gone poll until the server or a screen
 * catches up before the next notice is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// A game round at a six-seat table: this player is the master in seat 1, the others host processes in seats 2 to 6;
// the phases come from the server's console as the README plays them.
[Collection("Game")]
public class RoundTests : IDisposable
{
    const string Room = "UIRoot/RoomUI/", Buttons = Room + "Comp_inTheGameButton/", Tips = Room + "Lbl_chatTips: ";
    const string Grab = Room + "QiangShenFenUI/Comp_QiangShenFen/Item(Clone)", Exec = Room + "ExecUI/Image/Text: ";
    readonly Play play = new Play();
    /// <summary>
    /// Maps seats 2 to 6 to their processes and is filled by Table; seat 1 is the in-process player
    /// and has no entry.
    /// </summary>
    readonly Dictionary<int, Other> seats = new Dictionary<int, Other>();
    int room;

    public void Dispose()
    {
        play.Dispose();
    }

    static string Seat(int n)
    {
        return Room + "listView/" + (n <= 3 ? "Comp_gridLeft/Comp_itemLeft(Clone)" : "Comp_gridRight/Comp_itemRight(Clone)") + ((n - 1) % 3 == 0 ? "" : "#" + (n - 1) % 3);
    }

    Func<string, string> At(int seat)
    {
        // Seat 1 runs in this process. Any other seat must have been filled by Table first, or the
        // lookup throws.
        return seat == 1 ? play.Do : seats[seat].Do;
    }

    string WaitFor(int seat, string text)
    {
        return Play.Until(At(seat), text);
    }

    void Tap(int seat, int target)
    {
        At(seat)("click " + Seat(target));
    }

    int Uid(int seat)
    {
        // Seat n takes the nth character; for seat 3, Substring(2, 1) gives the third.
        string name = "甲乙丙丁戊己".Substring(seat - 1, 1);
        // Takes the same lock used where a role's money is written, so this read and that write
        // never overlap.
        lock (play.server)
        {
            // Single throws unless exactly one role carries the name.
            return play.server.roles.Values.Single(r => r.info.name == name).uid;
        }
    }

    Job Role(int seat)
    {
        return (Job)play.server.JobOf(Uid(seat));
    }

    // The seats (other than this player's) whose dealt role is that one.
    int[] Having(Job job)
    {
        // Seat 1 is left out because its role comes from the grab. The result may be empty or hold
        // several seats, so callers use Single where exactly one is expected.
        return Enumerable.Range(2, 5).Where(n => Role(n) == job).ToArray();
    }

    void Send(string command, string json)
    {
        Assert.StartsWith("sent", play.server.Execute("send room:" + room + " " + command + " " + json));
    }

    void Phase(string data)
    {
        Send("EXEC_GAME_NOTIFY", "{\"data\":" + data + "}");
    }

    // Waits until the server's console lists the action among those of the phase.
    void Acted(int seat, string act)
    {
        // The empty start makes the first check fail, so the server's room listing is read at
        // least once.
        string acts = "";
        // Polls up to 50 times with a tenth-of-a-second wait each, about five seconds, looking for
        // "<uid> <act>"; the uid is looked up again on every check.
        for (int i = 0; i < 50 && !acts.Contains(Uid(seat) + " " + act); i++)
        {
            play.Do("wait 0.1");
            acts = play.server.Execute("rooms");
        }
        // Fails if the listing still lacks the action after the last poll.
        Assert.Contains(Uid(seat) + " " + act, acts);
    }

    /// <summary>
    /// Works the reverse of WaitFor: it polls the seat's screen up to 50 times until the text is
    /// absent, asserts that, and returns the last dump for further checks.
    /// </summary>
    string Gone(int seat, string text)
    {
        string screen = At(seat)("screen");
        for (int i = 0; i < 50 && screen.Contains(text); i++)
        {
            At(seat)("wait 0.1");
            screen = At(seat)("screen");
        }
        Assert.DoesNotContain(text, screen);
        return screen;
    }

    void Press(string button, bool down)
    {
        // Find searches below the UIRoot object, so the "UIRoot/" prefix is cut from the path
        // first.
        uEventListener listener = Engine.roots.First(g => g.name == "UIRoot").transform.Find(button.Substring("UIRoot/".Length)).GetComponent<uEventListener>();
        if (down)
            listener.OnPointerDown(new UnityEngine.EventSystems.PointerEventData());
        else
            listener.OnPointerUp(new UnityEngine.EventSystems.PointerEventData());
        // The pause lets the press or release reach the seat marks before a test reads Shown.
        play.Do("wait 0.5");
    }

    static RoomUI Ui
    {
        get { return Engine.roots.First(g => g.name == "UIRoot").transform.Find("RoomUI").GetComponent<RoomUI>(); }
    }

    // Whether a seat shows a mark that is a bare object in place of the prefab's picture.
    static bool Shown(int seat, string mark)
    {
        return Ui.playerClickButtonList[seat].transform.Find(mark).gameObject.activeSelf;
    }

    // Whether a screen that shows nothing of its own (a blank prefab) is open over the table.
    static bool Open(string screen)
    {
        // Any direct child of RoomUI with that name counts, active or not, since enumerating a
        // transform lists each of its children.
        return Ui.transform.Cast<Transform>().Any(t => t.name == screen);
    }

    // Everyone sits down by the room's number and gets ready; the master starts.
    void Table()
    {
        play.Guest("甲");
        play.Click("UIRoot/MainUI/Comp_Center/Btn_MasterHand/Btn_6renju");
        play.Click("UIRoot/MainUI/GreenhandUI/Ima_One/But_SkipOne");
        play.WaitFor("MasterNumText: 房间号：");
        room = play.server.RoomOf(DataPool.Instance.LocalUID);
        // The five joins run in parallel, but AsOrdered keeps the results in input order, so
        // others[n - 2] is the process named for seat n.
        Other[] others = Enumerable.Range(2, 5).AsParallel().AsOrdered().WithDegreeOfParallelism(5).Select(n => play.Join("甲乙丙丁戊己".Substring(n - 1, 1))).ToArray();
        // Seating runs one player at a time in seat order, each waiting for the room number before
        // the next types it. Uid's name lookup counts on seat n holding the nth name.
        for (int n = 2; n <= 6; n++)
        {
            Other other = seats[n] = others[n - 2];
            other.Do("type UIRoot/MainUI/Comp_topUI/Btn_JoinRoom/Comp_InputRoomID " + room);
            other.Do("click UIRoot/MainUI/Comp_topUI/Btn_JoinRoom/Btn_Join");
            other.WaitFor("房间号：" + room);
            other.Do("click " + Room + "Comp_waitingbuttonUI/Btn_ready");
        }
        play.WaitFor("房主请在20秒内开始游戏！");
        play.Click(Room + "Comp_waitingbuttonUI/Btn_ready");
        play.WaitFor("ConfirmJobUI/Text: 你的身份是");
    }

    // The table plays from the start phase with this player in the role the grab gives.
    void Begin(Job job)
    {
        Table();
        // Phase 23 starts the game and phase 20 opens the grab; the only card offered is free and
        // holds the given job.
        Phase("{\"operProcess\":23,\"countdown\":5}");
        Phase("{\"operProcess\":20,\"countdown\":20}");
        Send("INIT_ROB_JOB_NOTIFY", "{\"jobCards\":[{\"index\":0,\"job\":" + (int)job + ",\"cost\":0}]}");
        play.WaitFor(Grab);
        play.Click(Grab);
        // The wait text uses the job's description, which must match the label the grab shows.
        play.WaitFor("你的职业是<color=#F5D55F>" + job.GetDescription() + "</color>");
        Phase("{\"operProcess\":51,\"countdown\":5}");
    }

    [Fact]
    public void TheGameStartsWithTheGrabAndOnesIdentity()
    {
        Table();
        Phase("{\"operProcess\":23,\"countdown\":5}");
        string screen = play.WaitFor(Tips + "开始游戏");
        // Once the game starts, the countdown, the end-speech button and seat 1's job image
        // appear, and the ready and leave buttons go.
        Assert.Contains("Comp_dayNum/Text: 倒计时", screen);
        Assert.Contains(Room + "Comp_chat/Btn_endSpeak: [button]", screen);
        Assert.DoesNotContain("Btn_ready", screen);
        Assert.DoesNotContain("Btn_leave", screen);
        Assert.Contains(Seat(1) + "/Comp_job/Img_job: [image]", screen);
        Phase("{\"operProcess\":20,\"countdown\":20}");
        // Two cards are offered: index 0 is free and index 1 costs 10. The master takes the first.
        Send("INIT_ROB_JOB_NOTIFY", "{\"jobCards\":[{\"index\":0,\"job\":1,\"cost\":0},{\"index\":1,\"job\":2,\"cost\":10}]}");
        Assert.Contains(Grab + "#1/Text_Name: 预言家", play.WaitFor(Grab + "/Text_Name: 狼人"));
        play.Click(Grab);
        screen = play.WaitFor("ConfirmJobUI/Text: 你的身份是（<color=#FDBE37FF>狼人</color>）");
        Assert.Contains("ConfirmJobUI/Comp_text/Text_Skill/Lbl_Skill: 每晚与同伴商量后杀死一名玩家", screen);
        Assert.Contains(Grab + "/Ima_CardBright: [image] brightlang", screen);
        Assert.DoesNotContain(Grab + "/Ima_CardDark", screen);
        // The server records the grabbed card as seat 1's job.
        Assert.Equal(Job.WEREWOLF, Role(1));
        WaitFor(2, Grab);
        seats[2].Do("click " + Grab);
        // Seat 2 clicking the same card is told it is taken, and its card stays dark.
        Assert.DoesNotContain(Grab + "/Ima_CardBright", WaitFor(2, "已经被其他玩家抢到！"));
        WaitFor(3, Grab + "#1");
        seats[3].Do("click " + Grab + "#1");
        // Seat 3 tries the priced card and is refused for lack of resources.
        WaitFor(3, "资源不足!");
        // Exactly one other seat was dealt the wolf role, and it and seat 1 each see the other's
        // wolf label.
        int mate = Having(Job.WEREWOLF).Single();
        play.WaitFor(Seat(mate) + "/Text: 狼");
        WaitFor(mate, Seat(1) + "/Text: 狼");
        Phase("{\"operProcess\":51,\"countdown\":5}");
        Assert.DoesNotContain("QiangShenFenUI", play.WaitFor(Tips + "确认身份"));
    }

    // The seer checks, the wolves pick, talk and speak, the witch saves or poisons as her drugs allow, night after night.
    [Fact]
    public void TheNightsActions()
    {
        Table();
        Phase("{\"operProcess\":23,\"countdown\":5}");
        Phase("{\"operProcess\":20,\"countdown\":20}");
        // Both cards are free here so that another seat can take the second one.
        Send("INIT_ROB_JOB_NOTIFY", "{\"jobCards\":[{\"index\":0,\"job\":1,\"cost\":0},{\"index\":1,\"job\":4,\"cost\":0}]}");
        play.WaitFor(Grab);
        play.Click(Grab);
        play.WaitFor("你的职业是<color=#F5D55F>狼人</color>");
        // These seats are picked from the dealt roles before the grab. The chosen civilian then
        // takes card 1 and becomes the witch, as the next wait shows.
        int witch = Having(Job.CIVILIAN).First(), seer = Having(Job.SEER).Single(), mate = Having(Job.WEREWOLF).Single();
        WaitFor(witch, Grab + "#1");
        seats[witch].Do("click " + Grab + "#1");
        WaitFor(witch, "你的职业是<color=#F5D55F>女巫</color>");
        Phase("{\"operProcess\":51,\"countdown\":5}");
        Phase("{\"operProcess\":3,\"countdown\":30,\"dayornight\":1,\"day\":1}");
        Assert.Contains("天黑了\\n预言家、狼人执行动作", play.WaitFor("Comp_dayNum/Text: 首夜"));
        // This wolf gets no waiting screen on the first night, unlike the hunter in
        // TheDeadUseTheirSkills.
        Assert.False(Open("PingMingWaittingUI"));
        WaitFor(seer, "请选择你要验证的玩家");
        // The seer cannot check itself. Checking seat 1 reveals the wolf and puts its icon on seat
        // 1 of the seer's screen.
        Tap(seer, seer);
        WaitFor(seer, "不能验证自己");
        Tap(seer, 1);
        Assert.Contains(Seat(1) + "/Comp_job/Img_job: [image] xiaolangRen", WaitFor(seer, Exec + "1号玩家是狼人"));

        Phase("{\"operProcess\":5,\"countdown\":30,\"dayornight\":1,\"day\":1}");
        play.WaitFor("请选择你要杀死的玩家");
        Tap(1, witch);
        // The wolf mate sees seat 1's choice and its number image; the seer sees none of it.
        Assert.Contains(Seat(1) + "/Comp_wolfKillNumber/Image: [image] hao" + witch, WaitFor(mate, "1号玩家想杀" + witch + "号"));
        Assert.DoesNotContain("想杀", At(seer)("screen"));
        play.Click(Room + "WolfTalkUI/Comp_Image/Com_OperatioBehavior/Btn_Knife");
        // Targets are numbered from zero, so the seer in seat s is child s - 1; a seer in seat 4
        // is child 3.
        play.Click(Room + "WolfTalkUI/Comp_Image/Com_TargetNumbers/" + (seer - 1));
        string talk = "1号建议指刀" + seer + "号";
        Assert.Single(Regex.Matches(WaitFor(mate, talk), talk));
        // After the server holds the knife action, the master's own screen also shows the
        // suggestion exactly once, and the seer never sees it.
        Acted(1, "WolfTalkKnife " + seer);
        Assert.Single(Regex.Matches(play.Do("screen"), talk));
        Assert.DoesNotContain(talk, At(seer)("screen"));
        Press(Room + "WolfTalkUI/Btn_pressAndSpeak", true);
        Assert.True(Shown(1, "Img_trumpet"));
        Press(Room + "WolfTalkUI/Btn_pressAndSpeak", false);
        Assert.False(Shown(1, "Img_trumpet"));

        // objs names the seer as the night's victim.
        Phase("{\"operProcess\":6,\"countdown\":30,\"dayornight\":1,\"day\":1,\"objs\":\"" + Uid(seer) + "\"}");
        WaitFor(witch, "女巫仅首夜可自救；\\n" + seer + "号玩家死亡，是否使用解药");
        // Declining the antidote leads to the poison choice, and cancelling there is recorded as
        // poison on -1.
        At(witch)("click " + Room + "RoomMessageBoxTipUI/Btns/Btn_cancle");
        WaitFor(witch, "请选择你要毒死的玩家");
        At(witch)("click " + Room + "Comp_waitingbuttonUI/Btn_cancelReady");
        Acted(witch, "NvWuDuRen -1");

        Phase("{\"operProcess\":3,\"countdown\":30,\"dayornight\":1,\"day\":2}");
        WaitFor(seer, "Comp_dayNum/Text: 第二夜");
        Tap(seer, 1);
        // On the second night, seat 1 has already been checked and cannot be checked again.
        WaitFor(seer, "此人已经验过了");
        Phase("{\"operProcess\":6,\"countdown\":30,\"dayornight\":1,\"day\":2,\"objs\":\"" + Uid(seer) + "\"}");
        WaitFor(witch, "女巫仅首夜可自救；\\n" + seer + "号玩家死亡，是否使用解药");
        // Accepting saves the seer, recorded against its uid.
        At(witch)("click " + Room + "RoomMessageBoxTipUI/Btns/Btn_ok");
        Acted(witch, "NvWuJiuRen " + Uid(seer));

        Phase("{\"operProcess\":6,\"countdown\":30,\"dayornight\":1,\"day\":3,\"objs\":\"" + Uid(seer) + "\"}");
        // With the antidote spent, the third night goes straight to poison, which is used on seat
        // 1.
        WaitFor(witch, "使用毒药请点击玩家头像");
        Tap(witch, 1);
        Acted(witch, "NvWuDuRen " + Uid(1));

        Phase("{\"operProcess\":6,\"countdown\":30,\"dayornight\":1,\"day\":4,\"objs\":\"" + Uid(seer) + "\"}");
        // With both drugs spent, the fourth night brings no message box.
        Assert.DoesNotContain("RoomMessageBoxTipUI", WaitFor(witch, "Comp_dayNum/Text: 第四夜"));
    }

    // Candidates stand, one withdraws; the others vote or abstain; the PK speech; the sheriff elected picks who speaks
    // first.
    [Fact]
    public void TheSheriffIsElectedAndPicksTheOrder()
    {
        Table();
        Phase("{\"operProcess\":23,\"countdown\":5}");
        Phase("{\"operProcess\":7,\"countdown\":30,\"dayornight\":0,\"day\":1}");
        Assert.Contains(Buttons + "Btn_GiveUpElection: [button]", play.WaitFor(Buttons + "Btn_Campaign: [button]"));
        play.Click(Buttons + "Btn_Campaign");
        WaitFor(2, Buttons + "Btn_Campaign");
        At(2)("click " + Buttons + "Btn_Campaign");
        WaitFor(3, Buttons + "Btn_GiveUpElection");
        // Seat 3 gives up, and its stand button goes.
        At(3)("click " + Buttons + "Btn_GiveUpElection");
        Assert.DoesNotContain("Btn_Campaign", At(3)("screen"));
        // The stand notice is sent only after the server holds seat 2's stand, and it lists seats
        // 1 and 2.
        Acted(2, "ShangJing");
        Send("STAND_NOTIFY", "{}");
        play.WaitFor("RoomMessageBoxTipUI/Image/contentTrans: 1、2号\\n参与警长竞选");
        Assert.True(Shown(2, "Comp_shangJing"));

        Phase("{\"operProcess\":8,\"countdown\":30,\"dayornight\":0,\"day\":1}");
        // A speech of type 8 for seat 2 shows the withdraw button to both seat 2 and the master;
        // withdrawing clears seat 2's campaign mark.
        Send("PLAYER_SPEAK_NOTIFY", "{\"uid\":" + Uid(2) + ",\"type\":8,\"countdown\":30}");
        play.WaitFor(Buttons + "Btn_tuiShui: [button]");
        WaitFor(2, Buttons + "Btn_tuiShui: [button]");
        At(2)("click " + Buttons + "Btn_tuiShui");
        play.WaitFor("2号退水");
        Assert.False(Shown(2, "Comp_shangJing"));

        Phase("{\"operProcess\":9,\"countdown\":30,\"dayornight\":0,\"day\":1}");
        // A candidate has no abstain button in the vote.
        Assert.DoesNotContain("Btn_Abstained", play.WaitFor(Tips + "警长竞选投票"));
        WaitFor(4, Tips + "警长竞选投票\\n点击玩家头像，选择投票的目标");
        WaitFor(2, Tips + "警长竞选投票");
        Tap(2, 1);
        // Seat 2 still cannot vote after withdrawing, and seat 3 cannot vote for seat 4, who never
        // stood.
        WaitFor(2, "你已上警，无权投票");
        WaitFor(3, Tips + "警长竞选投票");
        Tap(3, 4);
        WaitFor(3, "此人不能给他投票");
        Tap(3, 1);
        Tap(4, 1);
        WaitFor(5, Buttons + "Btn_Abstained");
        At(5)("click " + Buttons + "Btn_Abstained");
        // The vote notice waits until the server holds both votes. Seat 6 casts none and is listed
        // among the abstainers with seat 5.
        Acted(3, "JingZhangTouPiao " + Uid(1));
        Acted(4, "JingZhangTouPiao " + Uid(1));
        Send("VOTE_NOTIFY", "{}");
        string screen = play.WaitFor("<color=#FF8300>3、4号</color>----><color=#FF8300>1号</color>");
        Assert.Contains("<color=#FF8300>5、6号</color>弃票", screen);
        Assert.Contains(Room + "PollResultsUI/Btn_back", screen);
        Phase("{\"operProcess\":10,\"countdown\":30,\"dayornight\":0,\"day\":1}");
        Send("PLAYER_SPEAK_NOTIFY", "{\"uid\":" + Uid(1) + ",\"type\":10,\"countdown\":30}");
        play.WaitFor(Tips + "<color=#FEB300FF>1号</color>玩家 请进行竞选警长PK发言");
        // An execute notice of type 15 names seat 1 sheriff, and only seat 1 gets the badge.
        Send("PLAYER_EXEC_NOTIFY", "{\"type\":15,\"uid\":" + Uid(1) + "}");
        Assert.Contains("1号当选为警长", play.WaitFor(Exec + "1号玩家被任命为警长"));
        Assert.True(Shown(1, "Comp_policeBadge"));
        Assert.False(Shown(2, "Comp_policeBadge"));

        // The drug field holds seat 1's uid. The seats beside seat 1 on the six-seat ring, 6 and
        // 2, show the up and down arrows.
        Phase("{\"operProcess\":50,\"countdown\":10,\"dayornight\":0,\"day\":1,\"drug\":" + Uid(1) + "}");
        play.WaitFor(Tips + "警长点击玩家头像,选择发言顺序");
        Assert.True(Shown(6, "Comp_PolicPos/Up") && Shown(2, "Comp_PolicPos/Down"));
        Tap(1, 6);
        // Tapping seat 6 is recorded as PoliceDecisionTalk 0.
        Acted(1, "PoliceDecisionTalk 0");
    }

    // The dead sheriff hunter hands the badge on and shoots; the next sheriff hands it on, the last tears it; a badge the
    // dead never held is refused.
    [Fact]
    public void TheDeadUseTheirSkills()
    {
        Begin(Job.HUNTER);
        // Seat 1 is made sheriff before night falls.
        Send("PLAYER_EXEC_NOTIFY", "{\"type\":15,\"uid\":" + Uid(1) + "}");
        Phase("{\"operProcess\":3,\"countdown\":30,\"dayornight\":1,\"day\":1}");
        play.WaitFor("Comp_dayNum/Text: 首夜");
        Assert.True(Open("PingMingWaittingUI"));
        // Seat 1 dies at dawn with hasSkill 3, which here brings the badge prompt and then the
        // shot.
        Phase("{\"operProcess\":12,\"countdown\":30,\"dayornight\":0,\"day\":1,\"data\":{\"deadUser\":[" + Uid(1) + "],\"hasSkill\":3}}");
        string screen = play.WaitFor("RoomMessageBoxTipUI/Image/contentTrans: 你已死亡，是否移交警徽");
        Assert.Contains("天亮了\\n1号死亡", screen);
        // No death screen comes with this notice, and seat 3 is still alive.
        Assert.DoesNotContain("DeathInformationUI", screen);
        Assert.True(Shown(1, "Img_death") && !Shown(3, "Img_death"));
        play.Click(Room + "RoomMessageBoxTipUI/Btns/Btn_ok");
        Tap(1, 3);
        // Seat 4 sees the badge pass to seat 3.
        Assert.Contains("1号将警徽移交给3号", WaitFor(4, Exec + "3号玩家被任命为警长"));
        play.WaitFor(Tips + "开枪带走一名玩家\\n点击目标头像发动技能");
        // The shot follows the badge. Seat 4 is marked dead once seat 1 sees the shot's result.
        Tap(1, 4);
        Assert.Contains("1号带走了4号", WaitFor(5, Exec + "1号玩家开枪带走4号"));
        play.WaitFor("1号带走了4号");
        Assert.True(Shown(4, "Img_death"));

        // Phase 18 with hasSkill 2 gives the dead sheriff, seat 3, only the badge prompt.
        Phase("{\"operProcess\":18,\"countdown\":30,\"dayornight\":0,\"day\":1,\"data\":{\"deadUser\":[" + Uid(3) + "],\"hasSkill\":2}}");
        WaitFor(3, Tips + "你已死亡！\\n点击玩家头像移交警徽！");
        Tap(3, 5);
        play.WaitFor(Exec + "5号玩家被任命为警长");
        Assert.True(Shown(5, "Comp_policeBadge") && !Shown(3, "Comp_policeBadge"));
        Phase("{\"operProcess\":18,\"countdown\":30,\"dayornight\":0,\"day\":2,\"data\":{\"deadUser\":[" + Uid(5) + "],\"hasSkill\":2}}");
        WaitFor(5, Tips + "你已死亡！\\n点击玩家头像移交警徽！");
        // The cancel button tears the badge, leaving no sheriff.
        At(5)("click " + Room + "Comp_waitingbuttonUI/Btn_cancelReady");
        play.WaitFor(Exec + "警徽已经撕毁\\n无人当选警长");
        Phase("{\"operProcess\":18,\"countdown\":30,\"dayornight\":0,\"day\":3,\"data\":{\"deadUser\":[" + Uid(6) + "],\"hasSkill\":2}}");
        WaitFor(6, Tips + "你已死亡！\\n点击玩家头像移交警徽！");
        // Seat 6 never held the badge, so its tap is refused.
        Tap(6, 2);
        WaitFor(6, "你不能操作");
        // hasSkill 0 brings the plain death screen.
        Phase("{\"operProcess\":12,\"countdown\":30,\"dayornight\":0,\"day\":4,\"data\":{\"deadUser\":[" + Uid(2) + "],\"hasSkill\":0}}");
        play.WaitFor(Room + "DeathInformationUI/Text: 2号玩家死亡");
    }

    // Speeches with the end button and the time card, a wolf's self-destruct, the revealed idiot, the exile vote and its death.
    [Fact]
    public void SpeechesAndTheExileVote()
    {
        Table();
        Phase("{\"operProcess\":23,\"countdown\":5}");
        lock (play.server)
        {
            // With money set to 5, the time card can be bought once but not twice, as the clicks
            // below show.
            play.server.roles[Uid(1)].info.money = 5;
        }
        int wolf = Having(Job.WEREWOLF).First();
        // These are seats 2 to 6 without the first wolf, always four seats, used as voters[0] to
        // voters[3].
        int[] voters = Enumerable.Range(2, 5).Where(n => n != wolf).ToArray();
        Phase("{\"operProcess\":14,\"countdown\":60,\"dayornight\":0,\"day\":1}");
        Send("PLAYER_SPEAK_NOTIFY", "{\"uid\":" + Uid(1) + ",\"type\":14,\"countdown\":60}");
        string screen = play.WaitFor(Tips + "<color=#FEB300FF>1号</color>玩家发言");
        Assert.Contains(Buttons + "Btn_EndSpeak: [button]", screen);
        Assert.Contains(Room + "ExtraTimer: [button]", screen);
        screen = WaitFor(2, Tips + "<color=#FEB300FF>1号</color>玩家发言");
        // A listener has the talk button but not the end button.
        Assert.DoesNotContain("Btn_EndSpeak", screen);
        Assert.Contains("Btn_pressAndSpeak: [button]", screen);
        play.Click(Room + "ExtraTimer");
        // The first time card changes seat 2's countdown; the second is refused.
        WaitFor(2, "Comp_dayNum/Number: 8");
        play.Click(Room + "ExtraTimer");
        play.WaitFor("资源不足!");
        play.Click(Buttons + "Btn_EndSpeak");
        // Ending the speech removes both the time card and the end button, and seat 2's countdown
        // number goes.
        Assert.DoesNotContain("Btn_EndSpeak", Gone(1, "ExtraTimer"));
        Gone(2, "Comp_dayNum/Number");

        Send("PLAYER_SPEAK_NOTIFY", "{\"uid\":" + Uid(voters[0]) + ",\"type\":14,\"countdown\":60}");
        WaitFor(wolf, Buttons + "Btn_recognizeWerewolf: [button]");
        // While voters[0] speaks, the wolf self-destructs and is marked dead.
        At(wolf)("click " + Buttons + "Btn_recognizeWerewolf");
        Assert.Contains(wolf + "号自爆", play.WaitFor(Room + "DeathInformationUI/Text: " + wolf + "号玩家死亡"));
        Assert.True(Shown(wolf, "Img_death"));
        // Type 16 with seat 1 as both actor and target reveals seat 1 as the idiot.
        Send("PLAYER_EXEC_NOTIFY", "{\"type\":16,\"oper\":" + Uid(1) + ",\"uid\":" + Uid(1) + "}");
        Assert.Contains("1号白痴被翻牌\\n", play.WaitFor(Exec + "1号白痴被翻牌"));

        Phase("{\"operProcess\":15,\"countdown\":30,\"dayornight\":0,\"day\":1}");
        // The revealed idiot has no abstain button and cannot vote.
        Assert.DoesNotContain("Btn_Abstained", play.WaitFor(Tips + "放逐投票"));
        Tap(1, voters[0]);
        play.WaitFor("你已被翻牌不能投票");
        WaitFor(voters[0], Buttons + "Btn_Abstained: [button]");
        Tap(voters[0], 1);
        // voters[0] cannot target the idiot. Its vote for voters[1] stands, and its second tap is
        // refused.
        WaitFor(voters[0], "白痴已经被翻牌不能被操作");
        Tap(voters[0], voters[1]);
        Tap(voters[0], voters[2]);
        WaitFor(voters[0], "你已经操作过了");
        WaitFor(wolf, Tips + "放逐投票");
        Tap(wolf, voters[0]);
        // The dead wolf cannot vote.
        WaitFor(wolf, "你已经死亡不能操作");
        WaitFor(voters[2], Tips + "放逐投票");
        Tap(voters[2], voters[1]);
        WaitFor(voters[3], Buttons + "Btn_Abstained");
        At(voters[3])("click " + Buttons + "Btn_Abstained");
        // The server must hold voters[2]'s vote before the notice. The result then lists voters[0]
        // and voters[2] against voters[1].
        Acted(voters[2], "FangZhuTouPiao " + Uid(voters[1]));
        Send("VOTE_NOTIFY", "{}");
        play.WaitFor("<color=#FF8300>" + voters[0] + "、" + voters[2] + "号</color>----><color=#FF8300>" + voters[1] + "号</color>");
        Phase("{\"operProcess\":18,\"countdown\":30,\"dayornight\":0,\"day\":1,\"data\":{\"deadUser\":[" + Uid(voters[1]) + "],\"hasSkill\":0}}");
        play.WaitFor(Room + "DeathInformationUI/Text: " + voters[1] + "号玩家死亡");
        // voters[1], exiled, is asked for last words through a speech of type 13.
        Send("PLAYER_SPEAK_NOTIFY", "{\"uid\":" + Uid(voters[1]) + ",\"type\":13,\"countdown\":30}");
        play.WaitFor(Tips + "<color=#FEB300FF>" + voters[1] + "号</color>玩家 请留遗言");
    }

    // A player who drops comes back into the game as it stands; a seat's popup; the end, its results and the way back.
    [Fact]
    public void RejoinThenTheEndAndItsResults()
    {
        Begin(Job.SEER);
        // Each seat is picked from the dealt roles of seats 2 to 6; the hunter must be unique.
        int wolf = Having(Job.WEREWOLF).First(), dead = Having(Job.CIVILIAN).First(), sheriff = Having(Job.HUNTER).Single();
        Phase("{\"operProcess\":3,\"countdown\":30,\"dayornight\":1,\"day\":1}");
        play.WaitFor("请选择你要验证的玩家");
        Tap(1, wolf);
        play.WaitFor(Exec + wolf + "号玩家是狼人");
        Phase("{\"operProcess\":12,\"countdown\":30,\"dayornight\":0,\"day\":1,\"data\":{\"deadUser\":[" + Uid(dead) + "],\"hasSkill\":0}}");
        Send("PLAYER_EXEC_NOTIFY", "{\"type\":15,\"uid\":" + Uid(sheriff) + "}");
        Phase("{\"operProcess\":14,\"countdown\":60,\"dayornight\":0,\"day\":1}");
        // Dropping the local uid on the server disconnects this player, and confirming the error
        // logs back in.
        play.server.Drop(Uid(1));
        play.WaitFor("网络已断开，点击确认重新登录.");
        play.Click("UIRoot/Top/GameError/Btn_OK");
        // The rejoined screen restores the checked wolf's icon, seat 1's label, the day, the death
        // mark and the badge.
        string screen = play.WaitFor(Seat(wolf) + "/Comp_job/Img_job: [image] xiaolangRen");
        Assert.Contains(Seat(1) + "/Text: 预", screen);
        Assert.Contains("Comp_dayNum/Text: 第一天", screen);
        Assert.True(Shown(dead, "Img_death") && !Shown(wolf, "Img_death"));
        Assert.True(Shown(sheriff, "Comp_policeBadge") && !Shown(wolf, "Comp_policeBadge"));

        // The first other seat still alive; its popup shows its name and a 0% win rate.
        int other = Enumerable.Range(2, 5).First(n => n != dead);
        Tap(1, other);
        screen = play.WaitFor(Room + "NotesIdentity2UI/NameAndLV/Text_Name: " + "甲乙丙丁戊己".Substring(other - 1, 1));
        Assert.Contains("NotesIdentity2UI/Comp_Window/WinAndLose/Text_WinLose: 0%", screen);
        // Clicking the shadow closes the popup, which Gone waits out.
        play.Click(Room + "NotesIdentity2UI/Ima_yinying");
        Gone(1, "NotesIdentity2UI");

        play.server.Drop(Uid(6));
        play.WaitFor("6号玩家离开房间");
        // win 1 brings the wolves' victory screen, listing the wolf's seat, its icon and a knife
        // death reason.
        Send("END_GAME_NOTIFY", "{\"win\":1}");
        const string Result = Room + "SettlementUI/";
        screen = play.WaitFor("恭喜狼人获得胜利");
        string row = Result + "werewolfCamp/Comp_playerList/Comp_playerItem(Clone)";
        Assert.Contains(row + "/Lbl_num: " + wolf, screen);
        Assert.Contains(row + "/Img_job: [image] xiaolangRen", screen);
        Assert.Contains("/Img_deadReason/Img_deadReason: [image] knife", screen);
        play.Click(Result + "Comp_Btns/Btn_Share");
        // Sharing leaves exactly one text file in the share folder.
        Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.Combine(Application.persistentDataPath, "share"), "*.txt"));
        play.Click(Result + "Btn_back");
        // Back returns to the pre-game room, with the start button, no one in seat 6 and no job
        // images.
        screen = play.WaitFor(Room + "Comp_waitingbuttonUI/Btn_ready: [button] 开始");
        Assert.DoesNotContain("SettlementUI", screen);
        Assert.DoesNotContain(Seat(6) + "/Comp_name", screen);
        Assert.DoesNotContain("Img_job", screen);
    }
}
