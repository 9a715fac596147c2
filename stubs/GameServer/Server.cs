// Stands in for the game's login and world servers: listeners, sessions, framing, the handler table and the console's send.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ProtoBuf;
using protocol.v2;

public partial class GameServer
{
    /// <summary>
    /// One client connection. sid is "" on the login server, else the id of the world server it reached.
    /// </summary>
    public class Session
    {
        public TcpClient client;
        public string sid;
        public Account account;
        public Role role;
    }

    public static readonly string[] Worlds = { "10", "11" };
    // The checkout whose files the CDN serves: found from the current directory, then from the program's own folder.
    public static string Root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);

    public readonly int port;
    readonly List<TcpListener> listeners = new List<TcpListener>();
    readonly List<Session> sessions = new List<Session>();
    readonly Dictionary<CommandID, Type> requests = new Dictionary<CommandID, Type>();
    readonly Dictionary<CommandID, Action<Session, object>> handlers = new Dictionary<CommandID, Action<Session, object>>();
    readonly Random random = new Random();

    GameServer(int port)
    {
        this.port = port;
        InitAccounts();
        InitHall();
        InitShop();
        InitProfile();
        InitFriends();
        InitTeams();
        InitRooms();
        InitRound();
    }

    public static GameServer Start(int port)
    {
        GameServer server = new GameServer(port);
        for (int i = 0; i <= Worlds.Length; i++)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port + i);
            listener.Start();
            server.listeners.Add(listener);
            server.Accept(listener, i == 0 ? "" : Worlds[i - 1]);
        }
        server.StartCdn();
        new ChatRelay().Start(port + Worlds.Length + 2);
        return server;
    }

    public void Stop()
    {
        cdn.Close();
        listeners.ForEach(l => l.Stop());
        lock (this)
        {
            sessions.ForEach(s => s.client.Close());
        }
    }

    static string FindRoot(string dir)
    {
        while (dir != null && !File.Exists(Path.Combine(dir, "Game.csproj")))
        {
            dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
        }
        return dir;
    }

    async void Accept(TcpListener listener, string sid)
    {
        try
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(new Session { client = client, sid = sid }));
            }
        }
        catch (Exception)
        {
        }
    }

    void Serve(Session s)
    {
        try
        {
            NetworkStream stream = s.client.GetStream();
            lock (this)
            {
                sessions.Add(s);
                if (s.sid == "")
                {
                    Send(s, CommandID.WELCOME_NOTICE, new WelcomeNotify());
                }
            }
            byte[] head = new byte[4];
            while (true)
            {
                stream.ReadExactly(head);
                byte[] frame = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
                stream.ReadExactly(frame);
                lock (this)
                {
                    Handle(s, (CommandID)BinaryPrimitives.ReadInt32BigEndian(frame), new MemoryStream(frame, 4, frame.Length - 4));
                }
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            lock (this)
            {
                sessions.Remove(s);
                Leave(s);
            }
            s.client.Close();
        }
    }

    void Handle(Session s, CommandID id, Stream body)
    {
        Action<Session, object> handler;
        if (!handlers.TryGetValue(id, out handler))
        {
            Console.Error.WriteLine("no handler for " + id);
            return;
        }
        try
        {
            Type type;
            handler(s, requests.TryGetValue(id, out type) ? Serializer.NonGeneric.Deserialize(type, body) : null);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(id + ": " + e);
        }
    }

    void On<T>(CommandID id, Action<Session, T> handler)
    {
        requests[id] = typeof(T);
        handlers[id] = (s, msg) => handler(s, (T)msg);
    }

    void On(CommandID id, Action<Session> handler)
    {
        handlers[id] = (s, msg) => handler(s);
    }

    public void Send(Session s, CommandID id, object msg)
    {
        MemoryStream stream = new MemoryStream();
        stream.Write(new byte[8]);
        if (msg != null)
        {
            Serializer.NonGeneric.Serialize(stream, msg);
        }
        byte[] frame = stream.ToArray();
        BinaryPrimitives.WriteInt32BigEndian(frame, frame.Length - 4);
        BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(4), (int)id);
        try
        {
            s.client.GetStream().Write(frame);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Sends to the player with this uid if online; false if not.
    /// </summary>
    public bool Notify(int uid, CommandID id, object msg)
    {
        Role role;
        if (!roles.TryGetValue(uid, out role) || role.session == null)
        {
            return false;
        }
        Send(role.session, id, msg);
        return true;
    }

    /// <summary>
    /// A console line: `send TARGET COMMAND_ID JSON`, TARGET a uid or room:ID, COMMAND_ID a CommandID name or number;
    /// `rooms`.
    /// </summary>
    public string Execute(string line)
    {
        Match m = Regex.Match(line.Trim(), @"^send\s+(\S+)\s+(\S+)\s*(.*)$");
        CommandID id;
        Type type;
        if (line.Trim() == "rooms")
        {
            lock (this)
            {
                return Describe();
            }
        }
        if (!m.Success)
        {
            return "usage: send TARGET COMMAND_ID JSON | rooms | quit";
        }
        if (!Enum.TryParse(m.Groups[2].Value, out id) || !Messages.TryGetValue(id, out type))
        {
            return "no message for " + m.Groups[2].Value;
        }
        object msg;
        try
        {
            msg = JsonSerializer.Deserialize(m.Groups[3].Value == "" ? "{}" : m.Groups[3].Value, type, Json);
        }
        catch (JsonException e)
        {
            return e.Message;
        }
        string target = m.Groups[1].Value;
        bool room = target.StartsWith("room:");
        int n;
        if (!int.TryParse(room ? target.Substring(5) : target, out n))
        {
            return "no target " + target;
        }
        lock (this)
        {
            Room r;
            if (!room)
            {
                return "sent to " + (Notify(n, id, msg) ? 1 : 0);
            }
            if (!rooms.TryGetValue(n, out r))
            {
                return "no room " + n;
            }
            List<int> to = Members(r).ToList();
            Observe(r, msg);
            return "sent to " + to.Count(uid => Notify(uid, id, msg));
        }
    }

    static readonly JsonSerializerOptions Json = new JsonSerializerOptions
    {
        IncludeFields = true,
        PropertyNameCaseInsensitive = true,
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
        Converters = { new JsonStringEnumConverter() }
    };

    /// <summary>
    /// The messages the client registers a handler for (GameBackend.RegisterAllMessage), by CommandID.
    /// </summary>
    public static readonly Dictionary<CommandID, Type> Messages = new Dictionary<CommandID, Type>
    {
        { CommandID.ADD_FRIEND_ANSWER, typeof(AddFriendAnswer) },
        { CommandID.ADD_FRIEND_NOTIFY, typeof(AddFriendNotify) },
        { CommandID.ALERT_NOTIFY, typeof(AlertNotify) },
        { CommandID.ANNOUNCEMENT_ANSWER, typeof(AnnouncementAnswer) },
        { CommandID.APPLY_GET_ITEM_ANSWER, typeof(ApplyGetItemAnswer) },
        { CommandID.BEGIN_GAME_NOTIFY, typeof(BeginGameNotify) },
        { CommandID.BUY_ITEMS_ANSWER, typeof(BuyItemsAnswer) },
        { CommandID.CHANGE_HEAD_URL_ANSWER, typeof(changeHeadUrlAnswer) },
        { CommandID.CHANGE_NAME_ANSWER, typeof(ChangeNameAnswer) },
        { CommandID.CHANGE_PICTURES_ANSWER, typeof(ChangePicturesAnswer) },
        { CommandID.CHANGE_PROCESS_TIME_NOFIFY, typeof(ChangeProcessTimeNofify) },
        { CommandID.CHANGE_READY_NOTIFY, typeof(ChangeReadyNotify) },
        { CommandID.CHECK_IN_ANSWER, typeof(CheckInAnswer) },
        { CommandID.CREATE_ROLE_ANSWER, typeof(CreateRoleAnswer) },
        { CommandID.CREATE_ROOM_ANSWER, typeof(CreateRoomAnswer) },
        { CommandID.CREATE_TEAM_ANSWER, typeof(CreateTeamAnswer) },
        { CommandID.CURR_CHECK_IN_INFO_ANSWER, typeof(CurrCheckInInfoAnswer) },
        { CommandID.DELETE_FRIEND_ANSWER, typeof(DeleteFriendAnswer) },
        { CommandID.DELETE_FRIEND_NOTIFY, typeof(DeleteFriendNotify) },
        { CommandID.END_GAME_NOTIFY, typeof(EndGameNotify) },
        { CommandID.END_READY_FINISH_NOTIFY, typeof(EndReadyFinishNotify) },
        { CommandID.ENTER_ALGORITHM_NOTIFY, typeof(EnterAlgorithmNotify) },
        { CommandID.ENTER_ROOM_ANSWER, typeof(EnterRoomAnswer) },
        { CommandID.ENTER_ROOM_NOTIFY, typeof(EnterRoomNotify) },
        { CommandID.ENTER_WORLD_ANSWER, typeof(EnterWorldAnswer) },
        { CommandID.EXCHANGE_ANSWER, typeof(ExchangeAnswer) },
        { CommandID.EXEC_GAME_NOTIFY, typeof(ExecGameNotify) },
        { CommandID.EXIT_ALGORITHM_NOTIFY, typeof(ExitAlgorithmNotify) },
        { CommandID.EXIT_ROOM_ANSWER, typeof(ExitRoomAnswer) },
        { CommandID.EXIT_ROOM_NOTIFY, typeof(ExitRoomNotify) },
        { CommandID.EXIT_TEAM_ANSWER, typeof(ExitTeamAnswer) },
        { CommandID.EXIT_TEAM_NOTIFY, typeof(ExitTeamNotify) },
        { CommandID.FIND_FRIEND_BY_NAME_ANSWER, typeof(FindFriendByNameAnswer) },
        { CommandID.FOLLOW_FRIEND_ANSWER, typeof(FollowFriendAnswer) },
        { CommandID.GET_APPLY_FRIENDS_ANSWER, typeof(GetApplyFriendsAnswer) },
        { CommandID.GET_FRIENDS_ANSWER, typeof(GetFriendsAnswer) },
        { CommandID.GET_FRIEND_DATA_ANSWER, typeof(GetFriendDataAnswer) },
        { CommandID.GET_ROOM_INFO_ANSWER, typeof(GetRoomInfoAnswer) },
        { CommandID.GET_TOP_ANSWER, typeof(GetTopAnswer) },
        { CommandID.HANDLE_ADDFRIEND_ANSWER, typeof(HandleAddFriendAnswer) },
        { CommandID.HANDLE_ADDFRIEND_NOTIFY, typeof(HandleAddFriendNotify) },
        { CommandID.HANDLE_INVITE_JOIN_TEAM_NOTIFY, typeof(HandleInviteJoinTeamNotify) },
        { CommandID.HORSE_RACE_LAMP_NOTIFY, typeof(HorseRaceLampNotify) },
        { CommandID.INFORM_FRIEND_ANSWER, typeof(InformFriendAnswer) },
        { CommandID.INIT_ROB_JOB_NOTIFY, typeof(InitRobJobNotify) },
        { CommandID.INVITE_JOIN_TEAM_NOTIFY, typeof(InviteJoinTeamNotify) },
        { CommandID.ITEM_USE_INF_ANSWER, typeof(ItemUseInfAnswer) },
        { CommandID.JOB_DATA_NOTIFY, typeof(JobDataNotify) },
        { CommandID.JOIN_TEAM_ANSWER, typeof(JoinTeamAnswer) },
        { CommandID.JOIN_TEAM_NOTIFY, typeof(JoinTeamNotify) },
        { CommandID.LOGIN_ANSWER, typeof(LoginAnswer) },
        { CommandID.LOTTERY_DRAW_ANSWER, typeof(LotteryDrawAnswer) },
        { CommandID.LOTTERY_SHARE_ANSWER, typeof(ShareInviteCodeAnswer) },
        { CommandID.LOTTERY_UI_ANSWER, typeof(LotteryUIAnswer) },
        { CommandID.MODIFY_ATTRIB_ANSWER, typeof(ModifyAttribAnswer) },
        { CommandID.PACKAGE_ANSWER, typeof(PackageAnswer) },
        { CommandID.PACKAGE_CHANGE_NOTIFY, typeof(PackageChangeNotify) },
        { CommandID.PAY_NOTIFY, typeof(PayNotify) },
        { CommandID.PAY_TIMES_ANSWER, typeof(PayTimesAnswer) },
        { CommandID.PLAYER_END_SPEAK_NOTIFY, typeof(PlayerEndSpeakNotify) },
        { CommandID.PLAYER_EXEC_ANSWER, typeof(PlayerExecAnswer) },
        { CommandID.PLAYER_EXEC_NOTIFY, typeof(PlayerExecNotify) },
        { CommandID.PLAYER_ONLINE_CHANGE_NOTIFY, typeof(PlayerOnlineChangeNotify) },
        { CommandID.PLAYER_SPEAK_NOTIFY, typeof(PlayerSpeakNotify) },
        { CommandID.READY_FINISH_NOTIFY, typeof(ReadyFinishNotify) },
        { CommandID.REGISTER_ANSWER, typeof(RegisterAnswer) },
        { CommandID.ROB_JOB_NOTIFY, typeof(RobJobNotify) },
        { CommandID.ROOM_MASTER_KILL_PLAYER_ANSWER, typeof(RoomMasterKillPlayerAnswer) },
        { CommandID.SERVERNOMINATE_ANSWER, typeof(ServerNominateAnswer) },
        { CommandID.SERVER_LIST_ANSWER, typeof(ServerListAnswer) },
        { CommandID.STAND_NOTIFY, typeof(StandNotify) },
        { CommandID.START_GAME_CD_NOTIFY, typeof(StartGameCdNotify) },
        { CommandID.SYSTEM_TIME_SYNC_NOTIFY, typeof(SystemTimeNotify) },
        { CommandID.USE_PACKAGE_ITEMS_ANSWER, typeof(UsePackageItemAnswer) },
        { CommandID.VOTE_NOTIFY, typeof(VoteNotify) },
        { CommandID.WELCOME_NOTICE, typeof(WelcomeNotify) },
        { CommandID.WORLD_LOGIN_ANSWER, typeof(WorldLoginAnswer) },
        { CommandID.WORLD_LOGOUT_ANSWER, typeof(WorldLogoutAnswer) },
    };
}
