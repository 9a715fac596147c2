// Stands in for the game's login and world servers: accounts, login, register, world login and roles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using protocol.v2;

public partial class GameServer
{
    public class Account
    {
        public string password;
        public Role role;
    }

    /// <summary>
    /// A player's character: what the client sees as LocalPlayerInfo, plus what the server keeps for it.
    /// </summary>
    public class Role
    {
        public LocalPlayerInfo info;
        public Session session;
        public string setting = "{}";
        public List<PackageItemChangeData> bag = new List<PackageItemChangeData>();
        public Dictionary<int, long> used = new Dictionary<int, long>();
        public Dictionary<int, int> payTimes = new Dictionary<int, int>();
        public HashSet<string> batches = new HashSet<string>();
        /// <summary>
        /// Friends' uids, and the uids whose friend requests wait for this role's answer.
        /// </summary>
        public List<int> friends = new List<int>(), applies = new List<int>();
        public int checkIns;
        public DateTime checkInDay, freeDrawDay, shareDay;
        public int shareDraws;
        public int uid { get { return info.uid; } }
        public string sid { get { return session == null ? "" : session.sid; } }
    }

    /// <summary>
    /// Accounts by ssoType and user ("OFFICE:name", "WECHAT:openid"...); sessions by login session id.
    /// </summary>
    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    readonly Dictionary<string, Account> logins = new Dictionary<string, Account>();
    public readonly Dictionary<int, Role> roles = new Dictionary<int, Role>();

    static readonly Regex IllegalName = new Regex("[\u4e00-\u9fbb]|[/\\\\^%&',;=?$\"]");

    partial void RoleOnline(Session s);
    partial void RoleOffline(Session s);

    void InitAccounts()
    {
        On<LoginRequest>(CommandID.LOGIN_REQUEST, Login);
        On<RegisterRequest>(CommandID.REGISTER_REQUEST, Register);
        On(CommandID.SERVER_LIST_REQUEST, s =>
        {
            ServerListAnswer answer = new ServerListAnswer();
            answer.serverList.AddRange(Worlds.Select(World));
            Send(s, CommandID.SERVER_LIST_ANSWER, answer);
        });
        // The world server with the fewest players online; the first on a tie.
        On(CommandID.SERVERNOMINATE_REQUEST, s => Send(s, CommandID.SERVERNOMINATE_ANSWER,
            new ServerNominateAnswer { server = World(Worlds.OrderBy(w => roles.Values.Count(r => r.sid == w)).First()) }));
        On<WorldLoginRequest>(CommandID.WORLD_LOGIN_REQUEST, WorldLogin);
        On<CreateRoleRequest>(CommandID.CREATE_ROLE_REQUEST, CreateRole);
        On(CommandID.ENTER_WORLD_REQUEST, EnterWorld);
        On<ClientSettingSaveRequest>(CommandID.CLIENT_SETTING_SAVE_REQUEST, (s, r) => s.role.setting = r.clientSetting ?? "{}");
        On<WorldLogoutRequest>(CommandID.WORLD_LOGOUT_REQUEST, (s, r) =>
        {
            Leave(s);
            Send(s, CommandID.WORLD_LOGOUT_ANSWER, new WorldLogoutAnswer());
        });
        On<SystemTimeRequest>(CommandID.SYSTEM_TIME_SYNC_REQUEST, (s, r) =>
            Send(s, CommandID.SYSTEM_TIME_SYNC_NOTIFY, new SystemTimeNotify { now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }));
    }

    ServerInfo World(string id)
    {
        int i = Array.IndexOf(Worlds, id);
        return new ServerInfo { serverId = id, serverName = (i + 1).ToString(), serverIP = "127.0.0.1", serverPort = port + 1 + i };
    }

    /// <summary>
    /// OFFICE accounts need their registered password; any other ssoType signs its platform token in, creating the
    /// account on first use.
    /// </summary>
    void Login(Session s, LoginRequest r)
    {
        Account account = null;
        string key = r.ssoType + ":" + r.user;
        if (r.ssoType == "OFFICE")
        {
            if (accounts.TryGetValue(key, out account) && account.password != r.password)
            {
                account = null;
            }
        }
        else if (!string.IsNullOrEmpty(r.user) && !string.IsNullOrEmpty(r.password) && !accounts.TryGetValue(key, out account))
        {
            accounts[key] = account = new Account { password = r.password };
        }
        LoginAnswer answer = new LoginAnswer { state = account == null ? 1 : 0, gameUser = r.user, isTestAccounts = r.ssoType == "TEST", extParameter = "" };
        if (account != null)
        {
            answer.sessionId = Guid.NewGuid().ToString("N");
            logins[answer.sessionId] = account;
        }
        Send(s, CommandID.LOGIN_ANSWER, answer);
    }

    /// <summary>
    /// The name rule is PlayerRegisterUI's.
    /// </summary>
    void Register(Session s, RegisterRequest r)
    {
        RegisterError error = RegisterError.SUCCESS;
        if (string.IsNullOrEmpty(r.user) || string.IsNullOrEmpty(r.password) || r.user.Length > 12 || IllegalName.IsMatch(r.user))
        {
            error = RegisterError.VERIFY;
        }
        else if (accounts.ContainsKey("OFFICE:" + r.user))
        {
            error = RegisterError.LOGINID;
        }
        else
        {
            accounts["OFFICE:" + r.user] = new Account { password = r.password };
        }
        Send(s, CommandID.REGISTER_ANSWER, new RegisterAnswer { registerError = error });
    }

    /// <summary>
    /// An unknown session gets state 2, which the client only closes its loading for.
    /// </summary>
    void WorldLogin(Session s, WorldLoginRequest r)
    {
        WorldLoginAnswer answer = new WorldLoginAnswer { nowSid = s.sid, state = 2 };
        if (r.sessionId != null && logins.TryGetValue(r.sessionId, out s.account))
        {
            answer.state = 0;
            answer.roleId = s.account.role == null ? 0 : s.account.role.uid;
        }
        Send(s, CommandID.WORLD_LOGIN_ANSWER, answer);
    }

    void CreateRole(Session s, CreateRoleRequest r)
    {
        if (s.account.role == null)
        {
            int uid = 100001 + roles.Count;
            s.account.role = roles[uid] = new Role { info = new LocalPlayerInfo { uid = uid, name = r.name, level = 1, portrait = "" } };
        }
        Send(s, CommandID.CREATE_ROLE_ANSWER, new CreateRoleAnswer());
    }

    /// <summary>
    /// Puts the role online on this session; a session it still had elsewhere is closed.
    /// </summary>
    void EnterWorld(Session s)
    {
        Role role = s.account.role;
        if (role.session != null && role.session != s)
        {
            role.session.client.Close();
            Leave(role.session);
        }
        s.role = role;
        role.session = s;
        Send(s, CommandID.ENTER_WORLD_ANSWER, new EnterWorldAnswer { player = role.info, clientSetting = role.setting, failureReason = "" });
        RoleOnline(s);
    }

    void Leave(Session s)
    {
        if (s.role != null && s.role.session == s)
        {
            s.role.session = null;
            RoleOffline(s);
        }
        s.role = null;
    }

    /// <summary>
    /// Closes the connection of the player with this uid, as a network drop would.
    /// </summary>
    public void Drop(int uid)
    {
        lock (this)
        {
            Role role;
            if (roles.TryGetValue(uid, out role) && role.session != null)
            {
                role.session.client.Close();
            }
        }
    }

    void Attrib(Role role, AttribType type, long data)
    {
        Notify(role.uid, CommandID.MODIFY_ATTRIB_ANSWER, new ModifyAttribAnswer { uid = role.uid, type = type, data = data });
    }

    void AddMoney(Role role, int diamonds)
    {
        role.info.money += diamonds;
        Attrib(role, AttribType.ATTRIB_MONEY, role.info.money);
    }
}
