// Stands in for the game's world server: rooms, their seats, ready, kick, leaving and the room info.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using protocol.v2;

public partial class GameServer
{
    public class Room
    {
        public int id;
        public int size;
        public CreateTeamType type;
        public string name = "";
        /// <summary>
        /// A custom room (CreateRoomUI) deals its own roles and takes no matched players.
        /// </summary>
        public bool custom;
        public List<int> jobs = new List<int>();
        public int master;
        /// <summary>
        /// Seats by uid, as the client's sitMap values: seat * 10 + ready.
        /// </summary>
        public Dictionary<int, int> seats = new Dictionary<int, int>();
        /// <summary>
        /// Whether the start countdown is shown (a full table, everyone but the master ready).
        /// </summary>
        public bool countdown;
        public Game game;
    }

    readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();

    void InitRooms()
    {
        On<CreateRoomRequest>(CommandID.CREATE_ROOM_REQUEST, CreateRoom);
        On<EnterRoomRequest>(CommandID.ENTER_ROOM_REQUEST, (s, r) => TryEnter(s.role, rooms.GetValueOrDefault(r.roomId)));
        On(CommandID.GET_ROOM_INFO_REQUEST, s =>
        {
            Room room;
            if (rooms.TryGetValue(s.role.info.curRoomId, out room))
            {
                Send(s, CommandID.GET_ROOM_INFO_ANSWER, new GetRoomInfoAnswer { room = Info(room, s.role.uid) });
            }
        });
        On<ChangeReadyRequest>(CommandID.CHANGE_READY_REQUEST, (s, r) =>
        {
            Room room;
            if (rooms.TryGetValue(s.role.info.curRoomId, out room) && room.game == null)
            {
                room.seats[s.role.uid] = room.seats[s.role.uid] / 10 * 10 + (r.readyState != 0 ? 1 : 0);
                ToRoom(room, CommandID.CHANGE_READY_NOTIFY, new ChangeReadyNotify { roleId = s.role.uid, readyState = r.readyState != 0 ? 1 : 0 });
                Countdown(room);
            }
        });
        // A living player cannot leave a running game: no answer keeps the client in the room.
        On(CommandID.EXIT_ROOM_REQUEST, s =>
        {
            if (ExitRoom(s.role))
            {
                Send(s, CommandID.EXIT_ROOM_ANSWER, new ExitRoomAnswer());
            }
        });
        On<RoomMasterKillPlayerRequest>(CommandID.ROOM_MASTER_KILL_PLAYER_REQUEST, (s, r) =>
        {
            Room room;
            int state = !rooms.TryGetValue(s.role.info.curRoomId, out room) ? 1 : room.master != s.role.uid ? 2
                : room.game != null || r.killedPid == s.role.uid || !room.seats.ContainsKey(r.killedPid) ? 1 : 0;
            Send(s, CommandID.ROOM_MASTER_KILL_PLAYER_ANSWER, new RoomMasterKillPlayerAnswer { state = state });
            if (state == 0)
            {
                ExitRoom(roles[r.killedPid]);
                Notify(r.killedPid, CommandID.EXIT_ROOM_ANSWER, new ExitRoomAnswer());
            }
        });
    }

    static bool IsGod(int job)
    {
        return job == (int)Job.SEER || job == (int)Job.HUNTER || job == (int)Job.SORCERESS || job == (int)Job.GUARD || job == (int)Job.IDIOT;
    }

    /// <summary>
    /// The size is not sent: the form asks 3, 4 or 5 counted gods for 9, 12 or 16 players. State 2 ("玩家正在游戏中")
    /// for a player already in a room, 1 (the form stays) for another count.
    /// </summary>
    void CreateRoom(Session s, CreateRoomRequest r)
    {
        int gods = r.jobs.Count(IsGod);
        int size = gods == 3 ? 9 : gods == 4 ? 12 : gods == 5 ? 16 : 0;
        int state = s.role.info.curRoomId != 0 ? 2 : size == 0 ? 1 : 0;
        Send(s, CommandID.CREATE_ROOM_ANSWER, new CreateRoomAnswer { state = state });
        if (state == 0)
        {
            Room room = NewRoom(s.sid, size, CreateTeamType.DeFaultMode);
            room.custom = true;
            room.name = r.name ?? "";
            room.jobs.AddRange(r.jobs);
            EnterRoom(s.role, room);
        }
    }

    Room NewRoom(string sid, int size, CreateTeamType type)
    {
        Room room = new Room { id = NewId(sid), size = size, type = type };
        rooms[room.id] = room;
        return room;
    }

    /// <summary>
    /// 0 when the role may take a seat (or has one); 2 while a game runs; 3 when full (the client has no state for
    /// a full room).
    /// </summary>
    static int CanEnter(Role role, Room room)
    {
        return room.seats.ContainsKey(role.uid) ? 0 : room.game != null ? 2 : room.seats.Count >= room.size ? 3 : 0;
    }

    /// <summary>
    /// ENTER_ROOM_ANSWER with state 1 for no room, else as CanEnter says.
    /// </summary>
    void TryEnter(Role role, Room room)
    {
        int state = room == null ? 1 : CanEnter(role, room);
        if (state == 0)
        {
            EnterRoom(role, room);
        }
        else
        {
            Notify(role.uid, CommandID.ENTER_ROOM_ANSWER, new EnterRoomAnswer { state = state });
        }
    }

    /// <summary>
    /// Seats the role at the lowest free seat, or back at its own (rejoining a game); the others are told.
    /// </summary>
    void EnterRoom(Role role, Room room)
    {
        if (!room.seats.ContainsKey(role.uid))
        {
            ExitRoom(role);
            LeaveTeam(role);
            room.seats[role.uid] = Enumerable.Range(1, room.size).First(n => !room.seats.Values.Any(v => v / 10 == n)) * 10;
            if (room.master == 0)
            {
                room.master = role.uid;
            }
        }
        role.info.curRoomId = room.id;
        EnterRoomNotify notify = new EnterRoomNotify { role = Remote(role) };
        notify.sitMap.AddRange(SitMap(room));
        foreach (int uid in Members(room).Where(uid => uid != role.uid))
        {
            Notify(uid, CommandID.ENTER_ROOM_NOTIFY, notify);
        }
        Notify(role.uid, CommandID.ENTER_ROOM_ANSWER, new EnterRoomAnswer { state = 0, roomType = room.type });
        Countdown(room);
    }

    /// <summary>
    /// False for a living player of a running game. Otherwise the role leaves its room (during a game its seat stays
    /// for the game's end); the next seat becomes master if it was; an empty room ends.
    /// </summary>
    bool ExitRoom(Role role)
    {
        Room room;
        if (!rooms.TryGetValue(role.info.curRoomId, out room))
        {
            return true;
        }
        if (room.game != null && !room.game.dead.ContainsKey(role.uid))
        {
            return false;
        }
        role.info.curRoomId = 0;
        if (room.game == null)
        {
            room.seats.Remove(role.uid);
        }
        if (room.master == role.uid)
        {
            room.master = Members(room).FirstOrDefault();
        }
        if (!Members(room).Any())
        {
            rooms.Remove(room.id);
        }
        ToRoom(room, CommandID.EXIT_ROOM_NOTIFY, new ExitRoomNotify { roleId = role.uid, masterPid = room.master });
        Countdown(room);
        return true;
    }

    /// <summary>
    /// A player whose connection ends leaves the room, except from a running game: there the others see the seat
    /// offline and the player keeps it (curRoomId) to rejoin after logging in again. Teams are kept the same way.
    /// </summary>
    void Dropped(Role role)
    {
        Room room;
        if (rooms.TryGetValue(role.info.curRoomId, out room) && room.game != null)
        {
            ToRoom(room, CommandID.EXIT_ROOM_NOTIFY, new ExitRoomNotify { roleId = role.uid, masterPid = room.master });
        }
        else
        {
            ExitRoom(role);
        }
    }

    /// <summary>
    /// The seated players who have not left, by seat (offline ones too).
    /// </summary>
    IEnumerable<int> Members(Room room)
    {
        return room.seats.OrderBy(x => x.Value).Select(x => x.Key).Where(uid => roles[uid].info.curRoomId == room.id);
    }

    void ToRoom(Room room, CommandID id, object msg)
    {
        foreach (int uid in Members(room))
        {
            Notify(uid, id, msg);
        }
    }

    static IEnumerable<IntIntME> SitMap(Room room)
    {
        return room.seats.OrderBy(x => x.Value).Select(x => new IntIntME { key = x.Key, value = x.Value });
    }

    static RemotePlayerInfo Remote(Role role)
    {
        LocalPlayerInfo p = role.info;
        return new RemotePlayerInfo { uid = p.uid, name = p.name, sex = p.sex, portrait = p.portrait, level = p.level, totalTimes = p.totalTimes, totalWinTimes = p.totalWinTimes };
    }

    /// <summary>
    /// "房主请在20秒内开始游戏！" is shown while the table is full and everyone but the master is ready.
    /// </summary>
    void Countdown(Room room)
    {
        bool full = room.game == null && room.seats.Count == room.size && room.seats.All(x => x.Key == room.master || x.Value % 10 == 1);
        if (full != room.countdown)
        {
            room.countdown = full;
            ToRoom(room, CommandID.START_GAME_CD_NOTIFY, new StartGameCdNotify { cdType = full ? StartGameCdType.Start : StartGameCdType.Cancel, maxCdSecond = full ? 20 : 0 });
        }
    }

    RoomInfo Info(Room room, int uid)
    {
        RoomInfo info = new RoomInfo
        {
            baseInfo = new BaseRoomInfo
            {
                roomId = room.id, roomType = room.size, process = room.game == null ? 0 : room.game.process.operProcess, masterPid = room.master,
                name = room.name, sit = room.seats.Count
            },
            gameInfo = room.game == null ? null : GameInfo(room, uid)
        };
        info.baseInfo.jobs.AddRange(Deck(room).GroupBy(j => j).Select(g => new IntIntME { key = g.Key, value = g.Count() }));
        info.roles.AddRange(room.seats.Keys.Select(x => Remote(roles[x])));
        info.sitMap.AddRange(SitMap(room));
        return info;
    }

    /// <summary>
    /// The rooms, their seats and the actions of the current phase, for the console's `rooms`.
    /// </summary>
    string Describe()
    {
        StringBuilder text = new StringBuilder();
        foreach (Room room in rooms.Values)
        {
            Game game = room.game;
            text.AppendFormat("room {0}: {1} seats, master {2}{3}", room.id, room.size, room.master, room.custom ? ", custom " + room.name : "");
            text.AppendLine(game == null ? ", waiting" : string.Format(", {0} (day {1}, {2}), sheriff {3}", (OperProcessType)game.process.operProcess,
                game.process.day, game.process.dayornight == 1 ? "night" : "day", game.sheriff));
            foreach (KeyValuePair<int, int> seat in room.seats.OrderBy(x => x.Value))
            {
                Role role = roles[seat.Key];
                text.AppendFormat("  seat {0}: {1} {2}", seat.Value / 10, role.uid, role.info.name);
                text.AppendLine(game == null ? (seat.Value % 10 == 1 ? " ready" : "")
                    : " " + (Job)game.jobs[role.uid] + (game.dead.ContainsKey(role.uid) ? " dead" : "") + (role.session == null || role.info.curRoomId != room.id ? " away" : ""));
            }
            if (game != null && game.acts.Count > 0)
            {
                text.AppendLine("  acts: " + string.Join(", ", game.acts));
            }
        }
        return text.Length == 0 ? "no rooms" : text.ToString().TrimEnd();
    }

    /// <summary>
    /// The room a player sits in (0 for none), for tests.
    /// </summary>
    public int RoomOf(int uid)
    {
        lock (this)
        {
            return roles[uid].info.curRoomId;
        }
    }

    /// <summary>
    /// The team a player is in (0 for none), for tests.
    /// </summary>
    public int TeamOf(int uid)
    {
        lock (this)
        {
            return roles[uid].info.curTeamId;
        }
    }
}
