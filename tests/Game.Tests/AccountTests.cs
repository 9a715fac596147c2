extern alias server;
using System;
using System.IO;
using Xunit;

// The start and account jobs, against the server stand-in in this process.
[Collection("Game")]
public class AccountTests : IDisposable
{
    readonly server::GameServer server = StartServer();
    readonly string data = Path.Combine(Path.GetTempPath(), "account-tests", Guid.NewGuid().ToString("N"));
    Host host;

    public AccountTests()
    {
        Open();
    }

    public void Dispose()
    {
        NetworkLayer.Instance.Close();
        server.Stop();
    }

    static server::GameServer StartServer()
    {
        var random = new Random();
        while (true)
        {
            try
            {
                return server::GameServer.Start(random.Next(20000, 60000));
            }
            catch (Exception)
            {
            }
        }
    }

    // The game as Launcher starts it once the config names this server; again on the same saved data after a quit.
    void Open()
    {
        host = new Host(data);
        GameConfig.Init("loginServer=1,127.0.0.1," + server.port + ",0");
        Bootstrap.StartGame();
        host.Do("wait 0");
    }

    string WaitFor(string text)
    {
        string screen = "";
        for (int i = 0; i < 100 && !screen.Contains(text); i++)
        {
            host.Do("wait 0.1");
            screen = host.Do("screen");
        }
        Assert.Contains(text, screen);
        return screen;
    }

    void Fill(string form, string user, string password)
    {
        host.Do("type UIRoot/" + form + "/UserNameInputField " + user);
        host.Do("type UIRoot/" + form + "/PasswordInputField " + password);
    }

    // From the first screen to the account form; the re-authentication guard needs 2 s between two picks.
    void OpenAccountForm()
    {
        host.Do("wait 2");
        host.Do("click UIRoot/SelectionPlatformUI/Btn_Player");
        WaitFor("UIRoot/PlayerLoginUI/LoginBtn");
    }

    void Register(string user, string password)
    {
        host.Do("click UIRoot/PlayerLoginUI/RegisterButton");
        Fill("PlayerRegisterUI", user, password);
        host.Do("click UIRoot/PlayerRegisterUI/RegisterButton");
    }

    void CreateCharacter(string name)
    {
        WaitFor("UIRoot/CreateCharacterUI/Btn_Create");
        host.Do("type UIRoot/CreateCharacterUI/NameInputField " + name);
        host.Do("click UIRoot/CreateCharacterUI/Btn_Create");
    }

    [Theory]
    [InlineData("Btn_Visitor")]
    [InlineData("Btn_WeiXin")]
    [InlineData("Btn_QQ")]
    public void PlatformLoginReachesTheHall(string platform)
    {
        host.Do("click UIRoot/SelectionPlatformUI/" + platform);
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
        Open();
        OpenAccountForm();
        Fill("PlayerLoginUI", "alice", "");
        host.Do("click UIRoot/PlayerLoginUI/LoginBtn");
        WaitFor("账户名或密码不能为空！");
        Fill("PlayerLoginUI", "alice", "0123456789abc");
        host.Do("click UIRoot/PlayerLoginUI/LoginBtn");
        WaitFor("账户名或密码太长!");
        Fill("PlayerLoginUI", "alice", "wrong");
        host.Do("click UIRoot/PlayerLoginUI/LoginBtn");
        WaitFor("登录验证失败");
        host.Do("click UIRoot/LoginByPlatformUI/Btn_SwitchAccount");
        OpenAccountForm();
        Fill("PlayerLoginUI", "alice", "pw");
        host.Do("click UIRoot/PlayerLoginUI/LoginBtn");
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
        Register("鲍勃", "pw");
        WaitFor("账户名不合法!");
        Fill("PlayerRegisterUI", "bob", "pw2");
        host.Do("click UIRoot/PlayerRegisterUI/RegisterButton");
        Assert.Contains("UIRoot/PlayerRegisterUI/RegisterButton", WaitFor("账号已存在！"));
    }

    // The name follows ChangeNameUI's rules; once created, the next login goes straight to the hall.
    [Fact]
    public void FirstWorldLoginCreatesACharacter()
    {
        host.Do("click UIRoot/SelectionPlatformUI/Btn_Visitor");
        CreateCharacter("");
        WaitFor("不能为空！");
        CreateCharacter("一二三四五六七八九十一");
        WaitFor("角色名超出了长度");
        CreateCharacter("小红");
        WaitFor("Comp_topUI/Lbl_name: 小红");
        Open();
        host.Do("click UIRoot/SelectionPlatformUI/Btn_Visitor");
        Assert.DoesNotContain("CreateCharacterUI", WaitFor("Comp_topUI/Lbl_name: 小红"));
    }

    // A drop in the hall offers to log in again, which brings the character back online.
    [Fact]
    public void DropInTheHallOffersToLogInAgain()
    {
        host.Do("click UIRoot/SelectionPlatformUI/Btn_Visitor");
        CreateCharacter("小明");
        WaitFor("Comp_topUI/Lbl_name: 小明");
        int uid = DataPool.Instance.LocalUID;
        server.Drop(uid);
        WaitFor("网络已断开，点击确认重新登录.");
        host.Do("click UIRoot/Top/GameError/Btn_OK");
        for (int i = 0; i < 100 && server.roles[uid].sid == ""; i++)
        {
            host.Do("wait 0.1");
        }
        Assert.NotEqual("", server.roles[uid].sid);
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        host = new Host(data);
        host.Start();
        host.Do("key Escape");
        Assert.Contains("UIRoot/Top/MessageBox/Lbl_msg: 确定要退出？", host.Do("screen"));
        host.Do("click UIRoot/Top/MessageBox/Btn_OK");
        Assert.True(host.Done);
    }
}
