/*
 * Drives the start and account screens end to end through a Play session. Each test sends text
 * commands (click, type, wait, key, screen) to Play.Do, blocks in Play.WaitFor until a given text
 * is on screen, and asserts on the text that call returns. The helpers compose the common paths by
 * object path under UIRoot: reopening the start screen, entering the account form, filling its
 * fields, registering, and naming a character. The Game collection keeps these tests from running
 * in parallel with the other classes in it.
 */
using System;
using System.IO;
using Xunit;

// The start and account jobs, against the server stand-in in this process.
[Collection("Game")]
public class AccountTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test has its own Play, released in
    /// Dispose.
    /// </summary>
    readonly Play play = new Play();

    public void Dispose()
    {
        play.Dispose();
    }

    void Open()
    {
        play.Open();
    }

    string WaitFor(string text)
    {
        return play.WaitFor(text);
    }

    /// <summary>
    /// The login and register forms use the same field names, so one helper fills either form given
    /// its name.
    /// </summary>
    void Fill(string form, string user, string password)
    {
        play.Do("type UIRoot/" + form + "/UserNameInputField " + user);
        play.Do("type UIRoot/" + form + "/PasswordInputField " + password);
    }

    // From the first screen to the account form; the re-authentication guard needs 2 s between two picks.
    void OpenAccountForm()
    {
        play.Do("wait 2");
        play.Do("click UIRoot/SelectionPlatformUI/Btn_Player");
        WaitFor("UIRoot/PlayerLoginUI/LoginBtn");
    }

    /// <summary>
    /// Starts from the login form, so OpenAccountForm must come first. It does not wait for the
    /// outcome; the caller waits for either character creation or an error text.
    /// </summary>
    void Register(string user, string password)
    {
        play.Do("click UIRoot/PlayerLoginUI/RegisterButton");
        Fill("PlayerRegisterUI", user, password);
        play.Do("click UIRoot/PlayerRegisterUI/RegisterButton");
    }

    /// <summary>
    /// Waits for the create button before typing, so it can be called again after a refused name.
    /// The screen stays on character creation after a refusal.
    /// </summary>
    void CreateCharacter(string name)
    {
        WaitFor("UIRoot/CreateCharacterUI/Btn_Create");
        play.Do("type UIRoot/CreateCharacterUI/NameInputField " + name);
        play.Do("click UIRoot/CreateCharacterUI/Btn_Create");
    }

    /// <summary>
    /// Runs once for each platform button. A new player has no character yet, so each run passes
    /// through character creation before the hall's top bar shows the name, the first rank and 0
    /// diamonds.
    /// </summary>
    [Theory]
    [InlineData("Btn_Visitor")]
    [InlineData("Btn_WeiXin")]
    [InlineData("Btn_QQ")]
    public void PlatformLoginReachesTheHall(string platform)
    {
        play.Do("click UIRoot/SelectionPlatformUI/" + platform);
        CreateCharacter("小明");
        string hall = WaitFor("Comp_topUI/Lbl_name: 小明");
        Assert.Contains("Img_Lvl/Lvl/Text: 青铜狼王Ⅰ", hall);
        Assert.Contains("Img_diamond/Lbl_diamondNum: 0", hall);
    }

    [Fact]
    public void AccountLoginRefusesBadFieldsAndWrongPassword()
    {
        OpenAccountForm();
        Register("alice", "pw");
        WaitFor("UIRoot/CreateCharacterUI/Btn_Create");
        // The form is refused in three ways before the right password is accepted: an empty
        // password, then a 13-character one ("0123456789abc") as too long, then a wrong one as
        // failing verification.
        Open();
        OpenAccountForm();
        Fill("PlayerLoginUI", "alice", "");
        play.Do("click UIRoot/PlayerLoginUI/LoginBtn");
        WaitFor("账户名或密码不能为空！");
        Fill("PlayerLoginUI", "alice", "0123456789abc");
        play.Do("click UIRoot/PlayerLoginUI/LoginBtn");
        WaitFor("账户名或密码太长!");
        Fill("PlayerLoginUI", "alice", "wrong");
        play.Do("click UIRoot/PlayerLoginUI/LoginBtn");
        WaitFor("登录验证失败");
        // After the failed verification, this switch-account button leads back to the platform
        // choice that OpenAccountForm starts from.
        play.Do("click UIRoot/LoginByPlatformUI/Btn_SwitchAccount");
        OpenAccountForm();
        Fill("PlayerLoginUI", "alice", "pw");
        play.Do("click UIRoot/PlayerLoginUI/LoginBtn");
        WaitFor("UIRoot/CreateCharacterUI/Btn_Create");
    }

    [Fact]
    public void RegisterLogsInAndRefusesTakenOrIllegalNames()
    {
        OpenAccountForm();
        Register("bob", "pw");
        WaitFor("UIRoot/CreateCharacterUI/Btn_Create");
        Open();
        OpenAccountForm();
        // A name in Chinese characters is refused as an illegal account name. Registering the
        // taken name "bob" with another password is then refused as already existing.
        Register("鲍勃", "pw");
        WaitFor("账户名不合法!");
        Fill("PlayerRegisterUI", "bob", "pw2");
        play.Do("click UIRoot/PlayerRegisterUI/RegisterButton");
        // The register button still being on screen with that message shows the form stays open
        // after the refusal.
        Assert.Contains("UIRoot/PlayerRegisterUI/RegisterButton", WaitFor("账号已存在！"));
    }

    // The name follows ChangeNameUI's rules; once created, the next login goes straight to the hall.
    [Fact]
    public void FirstWorldLoginCreatesACharacter()
    {
        play.Do("click UIRoot/SelectionPlatformUI/Btn_Visitor");
        CreateCharacter("");
        WaitFor("不能为空！");
        // This name has eleven characters, which the form refuses as too long.
        CreateCharacter("一二三四五六七八九十一");
        WaitFor("角色名超出了长度");
        CreateCharacter("小红");
        WaitFor("Comp_topUI/Lbl_name: 小红");
        Open();
        play.Do("click UIRoot/SelectionPlatformUI/Btn_Visitor");
        Assert.DoesNotContain("CreateCharacterUI", WaitFor("Comp_topUI/Lbl_name: 小红"));
    }

    // A drop in the hall offers to log in again, which brings the character back online.
    [Fact]
    public void DropInTheHallOffersToLogInAgain()
    {
        play.Do("click UIRoot/SelectionPlatformUI/Btn_Visitor");
        CreateCharacter("小明");
        WaitFor("Comp_topUI/Lbl_name: 小明");
        // The uid comes from the client's data pool, so the server drops exactly this player.
        int uid = DataPool.Instance.LocalUID;
        play.server.Drop(uid);
        WaitFor("网络已断开，点击确认重新登录.");
        play.Do("click UIRoot/Top/GameError/Btn_OK");
        // Polls at most 100 times, 0.1 s apart (about 10 s), until the server's role for this uid
        // has a non-empty sid again.
        for (int i = 0; i < 100 && play.server.roles[uid].sid == ""; i++)
        {
            play.Do("wait 0.1");
        }
        Assert.NotEqual("", play.server.roles[uid].sid);
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        // A host in its own new temp folder, started here, is the one whose Done flag is read
        // after the quit is confirmed.
        play.host = new Host(Path.Combine(Path.GetTempPath(), "play", Guid.NewGuid().ToString("N")));
        play.host.Start();
        play.Do("key Escape");
        Assert.Contains("UIRoot/Top/MessageBox/Lbl_msg: 确定要退出？", play.Do("screen"));
        play.Do("click UIRoot/Top/MessageBox/Btn_OK");
        Assert.True(play.host.Done);
    }
}
