// Stands in for the game's world server: teams, invitations and matching (quick match and a team's match).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using protocol.v2;

public partial class GameServer
{
    /// <summary>
    /// A team; the first member is its owner.
    /// </summary>
    public class Team
    {
        public int id;
        public CreateTeamType type;
        public List<int> members = new List<int>();
    }

    /// <summary>
    /// Players waiting together for a table.
    /// </summary>
    class Queued
    {
        public Team team;
        public List<int> uids;
    }

    /// <summary>
    /// How long a match waits for others before it takes a table (the match screen shows meanwhile).
    /// </summary>
    const int MatchDelay = 3000;
    readonly Dictionary<int, Team> teams = new Dictionary<int, Team>();
    readonly Dictionary<int, Queued> matching = new Dictionary<int, Queued>();
    /// <summary>
    /// Pending invitations, "invitee:teamId" to the inviter.
    /// </summary>
    readonly Dictionary<string, int> invites = new Dictionary<string, int>();
    int lastId;

    /// <summary>
    /// Room and team ids share one count and begin with their world server's id.
    /// </summary>
    int NewId(string sid)
    {
        return int.Parse(sid + ++lastId);
    }

    /// <summary>
    /// The seat count of a table type: the CreateTeamType values of the sizes are their seat counts; the novices'
    /// CTT_DOUBLE plays at six. 0 for the others.
    /// </summary>
    static int Size(CreateTeamType type)
    {
        int size = type == CreateTeamType.CTT_DOUBLE ? 6 : (int)type;
        return size == 6 || size == 9 || size == 12 ? size : 0;
    }

    void InitTeams()
    {
        On<CreateTeamRequest>(CommandID.CREATE_TEAM_REQUEST, (s, r) =>
        {
            if (Size(r.teamType) == 0)
            {
                return;
            }
            LeaveTeam(s.role);
            Team team = new Team { id = NewId(s.sid), type = r.teamType };
            teams[team.id] = team;
            Send(s, CommandID.CREATE_TEAM_ANSWER, new CreateTeamAnswer { teamId = team.id });
            JoinTeam(s, team.id);
        });
        On<JoinTeamRequest>(CommandID.JOIN_TEAM_REQUEST, (s, r) => JoinTeam(s, r.teamId));
        On(CommandID.EXIT_TEAM_REQUEST, s => Send(s, CommandID.EXIT_TEAM_ANSWER, new ExitTeamAnswer { state = LeaveTeam(s.role) ? 0 : 1 }));
        // From a team or from a room (whose invitation carries the room id): the friend is asked while online.
        On<InviteJoinTeamRequest>(CommandID.INVITE_JOIN_TEAM_REQUEST, (s, r) =>
        {
            int id = s.role.info.curTeamId != 0 ? s.role.info.curTeamId : s.role.info.curRoomId;
            if (id != 0 && Notify(r.uid, CommandID.INVITE_JOIN_TEAM_NOTIFY, new InviteJoinTeamNotify { player = Synopsis(s.role), teamId = id }))
            {
                invites[r.uid + ":" + id] = s.role.uid;
            }
        });
        // Accepting also makes the client join by the id itself.
        On<HandleInviteJoinTeamRequest>(CommandID.HANDLE_INVITE_JOIN_TEAM_REQUEST, (s, r) =>
        {
            int inviter;
            if (invites.Remove(s.role.uid + ":" + r.teamId, out inviter))
            {
                Notify(inviter, CommandID.HANDLE_INVITE_JOIN_TEAM_NOTIFY, new HandleInviteJoinTeamNotify { handleUid = s.role.uid, ender = r.ender });
            }
        });
        On<QuickJoinGameRequest>(CommandID.QUICK_JOIN_GAME_REQUEST, (s, r) =>
        {
            if (s.role.info.curTeamId == 0 && s.role.info.curRoomId == 0)
            {
                StartMatch(new List<int> { s.role.uid }, Size(r.roomType), null);
            }
        });
        On<EnterAlgorithmRequest>(CommandID.ENTER_ALGORITHM_REQUEST, EnterAlgorithm);
        On(CommandID.EXIT_ALGORITHM_REQUEST, s =>
        {
            Queued match;
            if (matching.TryGetValue(s.role.uid, out match))
            {
                StopMatch(match);
            }
        });
    }

    static SynopsisPlayerInfo Synopsis(Role role)
    {
        return new SynopsisPlayerInfo { uid = role.uid, name = role.info.name, portrait = role.info.portrait, level = role.info.level };
    }

    /// <summary>
    /// An id that is no team but a room enters the room (a room's invitation, a room number typed in the hall).
    /// A member joining again (resume after logging in) gets the team as it is.
    /// </summary>
    void JoinTeam(Session s, int id)
    {
        Team team;
        JoinTeamAnswer answer = new JoinTeamAnswer { state = 1, teamId = id };
        if (!teams.TryGetValue(id, out team))
        {
            if (rooms.ContainsKey(id))
            {
                TryEnter(s.role, rooms[id]);
                return;
            }
        }
        else if (!team.members.Contains(s.role.uid) && team.members.Count >= Size(team.type))
        {
            answer.state = 2;
        }
        else
        {
            if (!team.members.Contains(s.role.uid))
            {
                LeaveTeam(s.role);
                team.members.Add(s.role.uid);
                s.role.info.curTeamId = id;
                foreach (int uid in team.members.Where(uid => uid != s.role.uid))
                {
                    JoinTeamNotify notify = new JoinTeamNotify { player = Synopsis(s.role) };
                    notify.sits.AddRange(team.members);
                    Notify(uid, CommandID.JOIN_TEAM_NOTIFY, notify);
                }
            }
            answer.state = 0;
            answer.teamType = team.type;
            answer.sits.AddRange(team.members);
            answer.players.AddRange(team.members.Select(uid => Synopsis(roles[uid])));
        }
        Send(s, CommandID.JOIN_TEAM_ANSWER, answer);
    }

    /// <summary>
    /// False when the role is in no team. The next member owns a team its owner leaves; an empty team ends.
    /// </summary>
    bool LeaveTeam(Role role)
    {
        Team team;
        if (!teams.TryGetValue(role.info.curTeamId, out team))
        {
            return false;
        }
        team.members.Remove(role.uid);
        role.info.curTeamId = 0;
        if (team.members.Count == 0)
        {
            teams.Remove(team.id);
        }
        foreach (int uid in team.members)
        {
            ExitTeamNotify notify = new ExitTeamNotify { uid = role.uid };
            notify.sits.AddRange(team.members);
            Notify(uid, CommandID.EXIT_TEAM_NOTIFY, notify);
        }
        return true;
    }

    /// <summary>
    /// The master of a room starts its game; a team's owner or a player alone starts matching.
    /// </summary>
    void EnterAlgorithm(Session s, EnterAlgorithmRequest r)
    {
        Room room;
        Team team;
        if (rooms.TryGetValue(s.role.info.curRoomId, out room))
        {
            StartGame(s.role, room);
        }
        else if (teams.TryGetValue(s.role.info.curTeamId, out team))
        {
            if (team.members[0] == s.role.uid)
            {
                StartMatch(team.members.Where(uid => roles[uid].session != null).ToList(), Size(team.type), team);
            }
        }
        else
        {
            StartMatch(new List<int> { s.role.uid }, Size(r.roomType), null);
        }
    }

    /// <summary>
    /// After MatchDelay the players take the first table of their size that has seats for all of them, else a new
    /// one, even if they are too few to play: matchers arriving meanwhile fill it. A team ends when it has a table.
    /// </summary>
    void StartMatch(List<int> uids, int size, Team team)
    {
        if (size == 0 || uids.Any(matching.ContainsKey))
        {
            return;
        }
        Queued match = new Queued { team = team, uids = uids };
        foreach (int uid in uids)
        {
            matching[uid] = match;
            Notify(uid, CommandID.ENTER_ALGORITHM_NOTIFY, new EnterAlgorithmNotify { isShowExit = uid == uids[0] ? 0 : 1 });
        }
        Task.Delay(MatchDelay).ContinueWith(t =>
        {
            lock (this)
            {
                List<int> left = uids.Where(uid => matching.GetValueOrDefault(uid) == match).ToList();
                left.ForEach(uid => matching.Remove(uid));
                List<Role> players = left.Where(uid => roles[uid].session != null).Select(uid => roles[uid]).ToList();
                if (players.Count == 0)
                {
                    return;
                }
                if (team != null && teams.Remove(team.id))
                {
                    team.members.ForEach(uid => roles[uid].info.curTeamId = 0);
                }
                Room room = rooms.Values.FirstOrDefault(x => x.size == size && !x.custom && x.game == null && x.size - x.seats.Count >= players.Count)
                    ?? NewRoom(players[0].sid, size, (CreateTeamType)size);
                players.ForEach(player => EnterRoom(player, room));
            }
        });
    }

    /// <summary>
    /// Ends a match before it has a table; each of its players is told.
    /// </summary>
    void StopMatch(Queued match)
    {
        foreach (int uid in match.uids)
        {
            matching.Remove(uid);
            ExitAlgorithmNotify notify = new ExitAlgorithmNotify { teamId = match.team == null ? 0 : match.team.id };
            notify.sits.AddRange(match.team == null ? new List<int>() : match.team.members);
            Notify(uid, CommandID.EXIT_ALGORITHM_NOTIFY, notify);
        }
    }
}
