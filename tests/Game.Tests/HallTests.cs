/*
 * Drives one in-process game through the hall's screens by clicking and typing element paths, then
 * polling the screen text until an expected fragment appears. Each test gets its own Play from the
 * field initializer, so it has a new server and data folder, and Dispose tears both down. Several
 * tests go past the UI into play.server.roles to set or check a role's data. LogInAgain starts the
 * game again on the same saved data, which shows what persists from one login to the next.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The hall's daily jobs, against the server stand-in in this process.
[Collection("Game")]
public class HallTests : IDisposable
{
    /// <summary>
    /// These are prefixes of the screen's element paths, and Lottery nests under Main, so Lottery +
    /// "startOne" names UIRoot/MainUI/LotteryUI/startOne.
    /// </summary>
    const string Main = "UIRoot/MainUI/", Lottery = Main + "LotteryUI/";
    /// <summary>
    /// xUnit creates a new instance for every Fact, so each test starts from its own server and a
    /// new guest.
    /// </summary>
    readonly Play play = new Play();

    public void Dispose()
    {
        play.Dispose();
    }

    /// <summary>
    /// Returns the whole screen once it contains the fragment, so callers can assert on other lines
    /// seen in that same poll.
    /// </summary>
    string WaitFor(string text)
    {
        return play.WaitFor(text);
    }

    // The same guest logs in again on the same saved data.
    string LogInAgain(string text)
    {
        // Open keeps the data folder, so the same guest account comes back. The visitor button
        // must be showing before the click, because Click asserts that the click printed nothing.
        play.Open();
        WaitFor("Btn_Visitor");
        play.Click("UIRoot/SelectionPlatformUI/Btn_Visitor");
        return WaitFor(text);
    }

    [Fact]
    public void AnnouncementLeadsToCheckInAndStaysClosedForTheDay()
    {
        play.Guest("小红");
        WaitFor("QianDaoUI/Ima_Guanbi");
        play.Click(Main + "Comp_topUI/Btn_Notice");
        Assert.Contains("GongGaoUI/Scroll View/Text_Title: 游戏公告：", WaitFor("GongGaoUI/Tog_Hit: [off]"));
        // Turning this toggle on is what keeps the notice from reopening, and the final LogInAgain
        // checks exactly that.
        play.Do("toggle " + Main + "GongGaoUI/Tog_Hit on");
        play.Click(Main + "GongGaoUI/Ima_Close");

        // The web announcement closes with its page.
        AnnouncementUI.ShowUI();
        // The web page is opened by calling ShowUI directly, not through a button.
        WaitFor(Main + "AnnouncementUI/CloseBtn: [button]");
        play.Click(Main + "AnnouncementUI/CloseBtn");
        Assert.DoesNotContain("AnnouncementUI", play.Do("screen"));
        // Engine.roots is checked because the screen text alone would not show whether the web
        // view's own root object went away with the page.
        Assert.DoesNotContain(Engine.roots, go => go.name == "WebViewObject");
        Assert.DoesNotContain("GongGaoUI", LogInAgain("QianDaoUI/Ima_Guanbi"));
    }

    // The button sends one check-in; the server pays once a day, after which login goes on to the lottery.
    [Fact]
    public void CheckInPaysTodayOnce()
    {
        play.Guest("小红");
        int answers = 0;
        // The handler sits on this process's network layer, so it counts answers that actually
        // reach the client.
        NetworkLayer.Instance.AddHandler<protocol.v2.CheckInAnswer>(protocol.v2.CommandID.CHECK_IN_ANSWER, a => answers++);
        WaitFor("Btn_qiandao(Clone)");
        play.Click(Main + "QianDaoUI/Ima_tianshu/Item(Clone)/zhuangtai/Btn_qiandao(Clone)");
        Assert.Contains("Lbl_diamondNum: 5", WaitFor("WuPinHuoDe/Text: 钻石X5"));
        // The pause gives any duplicate answer time to arrive before the count must still be 1.
        play.Do("wait 0.5");
        Assert.Equal(1, answers);
        // The notice is not turned off in this test, so it reopens on the second login. After it
        // is closed, the check-in popup must stay away and the lottery is expected to show one
        // free draw.
        LogInAgain("GongGaoUI/Ima_Close");
        play.Click(Main + "GongGaoUI/Ima_Close");
        Assert.DoesNotContain("QianDaoUI", WaitFor("LotteryUI/freeCount/count: 1"));
        // The server's stored money is still 5 after two logins, which shows the check-in paid
        // only once.
        Assert.Equal(5, play.server.roles[DataPool.Instance.LocalUID].info.money);
    }

    [Fact]
    public void LotteryDrawsFreeThenWithDiamonds()
    {
        play.Guest("小红");
        WaitFor("QianDaoUI/Ima_Guanbi");
        play.Click(Main + "QianDaoUI/Ima_Guanbi");
        // The single draw is expected to be labelled free before the first draw.
        WaitFor("startOne: [button] 免费");
        play.Click(Lottery + "startOne");
        // After the free draw the count drops from 1 to 0 and the reward popup lists its first
        // item.
        Assert.Contains("freeCount/count: 0", WaitFor("tanChuang/tenReward/0/rewardName"));
        play.Click(Lottery + "tanChuang/sure");
        // Without enough diamonds, the ten-draw asks for a top-up. After money is set to 50 on the
        // server, the same click succeeds and shows ten rewards, indexed 0 to 9.
        play.Click(Lottery + "startTen");
        WaitFor("钻石不足 请充值");
        play.Click("UIRoot/Top/MessageBox/Btn_Cancel");
        play.server.roles[DataPool.Instance.LocalUID].info.money = 50;
        play.Click(Lottery + "startTen");
        Assert.Contains("tanChuang/again: [button] 再抽10次50钻", WaitFor("tanChuang/tenReward/9/rewardName"));
    }

    [Fact]
    public void SharingTheInviteCodeEarnsAFreeDraw()
    {
        play.Guest("小红");
        play.Click(Main + "Comp_topUI/Lottery_Btn");
        WaitFor("freeCount/count: 1");
        play.Click(Lottery + "erweima");
        // The invite code shown is the local player's uid.
        Assert.Contains("yaoqingma: " + DataPool.Instance.LocalUID, play.Do("screen"));
        play.Click(Lottery + "Image_ErWeiMa/shareBtn");
        // Sharing raises the free count from 1 to 2 and relabels the share button. The absence of
        // LotteryUI#1 means no second lottery panel was opened.
        string screen = WaitFor("freeCount/count: 2");
        Assert.Contains("shareBtn: [button] 返回", screen);
        Assert.DoesNotContain("LotteryUI#1", screen);
        play.Click(Lottery + "Image_ErWeiMa/shareBtn");
        Assert.DoesNotContain("Image_ErWeiMa", play.Do("screen"));
        // Single fails the test if sharing wrote no file, or more than one, under the persistent
        // data path.
        string shared = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "share"), "*.txt").Single();
        Assert.Contains("\n来一起玩", File.ReadAllText(shared));
    }

    /// <summary>
    /// Each call goes through settings and the key dialog from the start. Callers wait for the
    /// reply text themselves.
    /// </summary>
    void Redeem(string code)
    {
        play.Click(Main + "Comp_topUI/Btn_Setting");
        play.Click(Main + "SystemSettingUI/Btn_CDKey");
        play.Do("type " + Main + "CDKeyUI/UserNameInputField " + code);
        play.Click(Main + "CDKeyUI/ChangeNameBtn");
    }

    // The keys of stubs/GameServer/cdkeys.json: two of one batch, one expired.
    [Fact]
    public void CdKeyPaysOnceAndSaysWhyNot()
    {
        play.Guest("小红");
        Redeem("WELCOME-A1");
        // Only the first code pays 100. Each of the four later attempts must show its own refusal,
        // and the server's money must still be 100 at the end.
        Assert.Contains("Lbl_diamondNum: 100", WaitFor("钻石X100"));
        Redeem("WELCOME-A1");
        WaitFor("兑换码已被使用！");
        Redeem("WELCOME-B2");
        WaitFor("已使用过相同批次的！");
        Redeem("OLD-D4");
        WaitFor("兑换码已失效！");
        Redeem("NOPE");
        WaitFor("无效的兑换码！");
        Assert.Equal(100, play.server.roles[DataPool.Instance.LocalUID].info.money);
    }

    // Six characters pass and go out as a change of name, as the dialog's code sends them.
    [Fact]
    public void InviteCodeMustHaveSixCharacters()
    {
        play.Guest("小红");
        play.Click(Main + "Comp_topUI/Btn_Setting");
        play.Click(Main + "SystemSettingUI/Btn_YQKey");
        // The same field is typed into again for the second attempt. The six-character value then
        // shows in the top bar as the name.
        play.Do("type " + Main + "YQKeyUI/UserNameInputField 12345");
        play.Click(Main + "YQKeyUI/ChangeNameBtn");
        WaitFor("邀请码不合法！");
        play.Do("type " + Main + "YQKeyUI/UserNameInputField 123456");
        play.Click(Main + "YQKeyUI/ChangeNameBtn");
        Assert.Contains("Comp_topUI/Lbl_name: 123456", WaitFor("修改名字成功"));
    }

    [Fact]
    public void TutorialShowsRolesTermsAndRules()
    {
        play.Guest("小红");
        play.Click(Main + "Comp_BottonUI/Btn_Tutorial");
        // The guide opens on a role page. The term panel must be gone when the rules panel shows,
        // so the two replace each other rather than stacking.
        Assert.Contains("Title/Text_Name: 狼人", WaitFor("NoviceGuideUI/Img_Bg/Comp_Main/CloseBtn"));
        play.Click(Main + "NoviceGuideUI/Img_Bg/Comp_Main/List_Btns/Btn_Werewolf");
        WaitFor("TermUI/Txt_Content: 屠城：");
        play.Click(Main + "NoviceGuideUI/TermUI/Btn_Close");
        play.Click(Main + "NoviceGuideUI/Img_Bg/Comp_Main/List_Btns/But_nine");
        Assert.DoesNotContain("TermUI", WaitFor("PlayingMethodUI/Txt_Content: 9人屠城"));
    }

    [Fact]
    public void FirstSixPlayerMatchShowsTheGuideThenMatches()
    {
        play.Guest("小红");
        // Starting a match from the guide must store isGuidanceOnOff as 1 in PlayerPrefs.
        play.Click(Main + "Comp_Center/Btn_MasterHand/Btn_6renju");
        WaitFor("But_StartGame");
        play.Click(Main + "GreenhandUI/Ima_Three/But_StartGame");
        Assert.DoesNotContain("GreenhandUI", WaitFor("MatchLoadingUI/Lbl_msg: 正在匹配..."));
        Assert.Equal(1, PlayerPrefs.GetInt("isGuidanceOnOff"));
    }

    [Fact]
    public void LockBelowLevelTwoSaysWhen()
    {
        play.Guest("小红");
        // A new guest is below level 2, so the lock only shows its message.
        play.Click(Main + "Ima_Lock");
        WaitFor("等级达到2后开启");
    }

    static bool MusicOn()
    {
        // Music counts as on when an active root object's name ends with the hall music's name.
        // This reads the object's state, not the screen.
        return Engine.roots.Any(go => go.name.EndsWith("大厅音乐1") && go.activeSelf);
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundAndPersist()
    {
        play.Guest("小红");
        Assert.True(MusicOn());
        play.Click(Main + "Comp_topUI/Btn_Setting");
        // Both toggles go off. After LogInAgain the music must still be off and both toggles must
        // read off, so the settings persist in the saved data.
        play.Do("toggle " + Main + "SystemSettingUI/Toggle_BackgroundMusic off");
        play.Do("toggle " + Main + "SystemSettingUI/Toggle_Audio off");
        Assert.False(MusicOn());
        LogInAgain("Comp_topUI/Lbl_name: 小红");
        Assert.False(MusicOn());
        play.Click(Main + "Comp_topUI/Btn_Setting");
        string screen = WaitFor("SystemSettingUI/Toggle_Audio: [off]");
        Assert.Contains("SystemSettingUI/Toggle_BackgroundMusic: [off]", screen);
    }

    // What the server's console sends shows on the hall; a second marquee line waits in the one banner.
    [Fact]
    public void ConsoleNoticesShowOnTheHall()
    {
        play.Guest("小红");
        int uid = DataPool.Instance.LocalUID;
        // Each console line names the target uid, a message name and its JSON body. The money
        // change is sent last, and the screen that shows 77 is then checked for the earlier
        // messages.
        play.server.Execute("send " + uid + " ALERT_NOTIFY {\"alertId\":1000,\"ext\":\"停服维护\"}");
        play.server.Execute("send " + uid + " HORSE_RACE_LAMP_NOTIFY {\"content\":\"第一条\",\"showType\":[\"INHALL\"]}");
        play.server.Execute("send " + uid + " HORSE_RACE_LAMP_NOTIFY {\"content\":\"第二条\",\"showType\":[\"INHALL\"]}");
        play.server.Execute("send " + uid + " MODIFY_ATTRIB_ANSWER {\"uid\":" + uid + ",\"type\":\"ATTRIB_MONEY\",\"data\":77}");
        string screen = WaitFor("Lbl_diamondNum: 77");
        Assert.Contains("UIRoot/Top/MessageBox/Lbl_msg: 停服维护", screen);
        Assert.Contains("PaoMaDengUI/Text_content: 第一条", screen);
        // A second marquee banner would show up as PaoMaDengUI#1, so its absence means the second
        // line is not shown yet.
        Assert.DoesNotContain("PaoMaDengUI#1", screen);
    }
}
