// Stands in for the game's world server: a game round. It deals the roles, answers and relays the players' actions and
// keeps what the phases pushed from the console (`send room:ID ...`) say; it does not play the rules itself.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using protocol.v2;

public partial class GameServer
{
    public class Game
    {
        public Dictionary<int, int> jobs = new Dictionary<int, int>();
        /// <summary>
        /// The dead, with their DeadReason.
        /// </summary>
        public Dictionary<int, int> dead = new Dictionary<int, int>();
        /// <summary>
        /// The last phase the console sent (or the start).
        /// </summary>
        public ProcessData process = new ProcessData { operProcess = (int)OperProcessType.StartGame };
        public int idiot, sheriff, guarded, poisoned;
        public bool antidoteUsed, poisonUsed;
        /// <summary>
        /// Seer checks by uid: camp 1 good, 2 wolf.
        /// </summary>
        public Dictionary<int, int> checks = new Dictionary<int, int>();
        /// <summary>
        /// Votes (voter to target) since the last vote phase began; stands (0 stood, 1 withdrew) since the election began.
        /// </summary>
        public Dictionary<int, int> votes = new Dictionary<int, int>(), stands = new Dictionary<int, int>();
        /// <summary>
        /// What each player did in this phase: "uid:type", and as text for the console.
        /// </summary>
        public HashSet<string> acted = new HashSet<string>();
        public List<string> acts = new List<string>();
        public List<RobJobCard> cards = new List<RobJobCard>();
        public Dictionary<int, int> grabbed = new Dictionary<int, int>();
        public int speaker, speakType, speakCountdown;
        public DateTime speakStart;
    }

    static readonly OperProcessType[] VotePhases = { OperProcessType.JingZhangTouPiao, OperProcessType.JingZhangPkTouPiao, OperProcessType.FangZhuTouPiao, OperProcessType.FangZhuPkTouPiao };
    static readonly OperProcessType[] SkillPhases = { OperProcessType.WanShangCaoZuoJiNengShengXiao, OperProcessType.FangZhuJiNengShengXiao };

    /// <summary>
    /// The phases in which each in-game action may be sent; actions not listed here (self-destruct, the time card)
    /// have their own checks.
    /// </summary>
    static readonly Dictionary<PlayerExecType, OperProcessType[]> Phases = new Dictionary<PlayerExecType, OperProcessType[]>
    {
        { PlayerExecType.YuYanJiaYanRen, new[] { OperProcessType.YuYanJiaZhiXingDongZuo } },
        { PlayerExecType.ShouWeiShouRen, new[] { OperProcessType.ShouWeiZhiXingDongZuo } },
        { PlayerExecType.LangRenShaRen, new[] { OperProcessType.LangRenZhiXingDongZuo } },
        { PlayerExecType.WolfTalkAgree, new[] { OperProcessType.LangRenZhiXingDongZuo } },
        { PlayerExecType.WolfTalkKnife, new[] { OperProcessType.LangRenZhiXingDongZuo } },
        { PlayerExecType.WolfTalkShangJing, new[] { OperProcessType.LangRenZhiXingDongZuo } },
        { PlayerExecType.WolfTalkShengTui, new[] { OperProcessType.LangRenZhiXingDongZuo } },
        { PlayerExecType.WolfTalkDisAgree, new[] { OperProcessType.LangRenZhiXingDongZuo } },
        { PlayerExecType.NvWuJiuRen, new[] { OperProcessType.NvWuZhiXingDongZuo } },
        { PlayerExecType.NvWuDuRen, new[] { OperProcessType.NvWuZhiXingDongZuo } },
        { PlayerExecType.ShangJing, new[] { OperProcessType.JingXuanJingZhang } },
        { PlayerExecType.TuiShui, new[] { OperProcessType.JingZhangFaYan, OperProcessType.JingZhangPkFaYan } },
        { PlayerExecType.JingZhangTouPiao, new[] { OperProcessType.JingZhangTouPiao, OperProcessType.JingZhangPkTouPiao } },
        { PlayerExecType.FangZhuTouPiao, new[] { OperProcessType.FangZhuTouPiao, OperProcessType.FangZhuPkTouPiao } },
        { PlayerExecType.YiJiaoJingHui, SkillPhases },
        { PlayerExecType.LieRenDaiRen, SkillPhases },
        { PlayerExecType.PoliceDecisionTalk, new[] { OperProcessType.CheriffPower } },
        { PlayerExecType.SelectJob, new[] { OperProcessType.RobberyJob } },
    };

    /// <summary>
    /// The role an action needs.
    /// </summary>
    static readonly Dictionary<PlayerExecType, Job> Jobs = new Dictionary<PlayerExecType, Job>
    {
        { PlayerExecType.YuYanJiaYanRen, Job.SEER }, { PlayerExecType.ShouWeiShouRen, Job.GUARD }, { PlayerExecType.LangRenShaRen, Job.WEREWOLF },
        { PlayerExecType.WolfTalkAgree, Job.WEREWOLF }, { PlayerExecType.WolfTalkKnife, Job.WEREWOLF }, { PlayerExecType.WolfTalkShangJing, Job.WEREWOLF },
        { PlayerExecType.WolfTalkShengTui, Job.WEREWOLF }, { PlayerExecType.WolfTalkDisAgree, Job.WEREWOLF }, { PlayerExecType.RenLang, Job.WEREWOLF },
        { PlayerExecType.NvWuJiuRen, Job.SORCERESS }, { PlayerExecType.NvWuDuRen, Job.SORCERESS }, { PlayerExecType.LieRenDaiRen, Job.HUNTER },
    };

    /// <summary>
    /// Actions taken once a phase; the wolves may change their pick.
    /// </summary>
    static readonly PlayerExecType[] Once =
    {
        PlayerExecType.YuYanJiaYanRen, PlayerExecType.ShouWeiShouRen, PlayerExecType.NvWuJiuRen, PlayerExecType.NvWuDuRen, PlayerExecType.ShangJing,
        PlayerExecType.TuiShui, PlayerExecType.JingZhangTouPiao, PlayerExecType.FangZhuTouPiao, PlayerExecType.YiJiaoJingHui, PlayerExecType.LieRenDaiRen,
        PlayerExecType.PoliceDecisionTalk, PlayerExecType.SelectJob,
    };

    /// <summary>
    /// Actions on a living player (objs his uid); -1 (the witch's "no") and 0 (a torn badge) name nobody.
    /// </summary>
    static readonly PlayerExecType[] Targeted =
    {
        PlayerExecType.YuYanJiaYanRen, PlayerExecType.ShouWeiShouRen, PlayerExecType.LangRenShaRen, PlayerExecType.NvWuJiuRen, PlayerExecType.NvWuDuRen,
        PlayerExecType.JingZhangTouPiao, PlayerExecType.FangZhuTouPiao, PlayerExecType.YiJiaoJingHui, PlayerExecType.LieRenDaiRen,
    };

    void InitRound()
    {
        On<PlayerExecRequest>(CommandID.PLAYER_EXEC_REQUEST, Exec);
        On(CommandID.PLAYER_END_SPEAK_REQUEST, s =>
        {
            Room room;
            if (rooms.TryGetValue(s.role.info.curRoomId, out room))
            {
                if (room.game != null && room.game.speaker == s.role.uid)
                {
                    room.game.speaker = 0;
                }
                ToRoom(room, CommandID.PLAYER_END_SPEAK_NOTIFY, new PlayerEndSpeakNotify { uid = s.role.uid });
            }
        });
    }

    /// <summary>
    /// The roles of a table: a custom room's chosen ones, else seer and hunter, the witch from 9 and the idiot at 12;
    /// a wolf for every three seats, villagers for the rest (RoomUI's role lines).
    /// </summary>
    static List<int> Deck(Room room)
    {
        List<int> deck = room.custom ? new List<int>(room.jobs) : new List<int> { (int)Job.SEER, (int)Job.HUNTER };
        if (!room.custom && room.size >= 9)
        {
            deck.Add((int)Job.SORCERESS);
        }
        if (!room.custom && room.size >= 12)
        {
            deck.Add((int)Job.IDIOT);
        }
        deck.AddRange(Enumerable.Repeat((int)Job.WEREWOLF, room.size / 3));
        deck.AddRange(Enumerable.Repeat((int)Job.CIVILIAN, Math.Max(0, room.size - deck.Count)));
        return deck;
    }

    /// <summary>
    /// The master's start (RoomUI sends ENTER_ALGORITHM) with every seat taken and the others ready: the roles are
    /// dealt, then BEGIN_GAME_NOTIFY and each player's JOB_DATA_NOTIFY.
    /// </summary>
    void StartGame(Role role, Room room)
    {
        if (room.master != role.uid || room.game != null || room.seats.Count < room.size || room.seats.Any(x => x.Key != room.master && x.Value % 10 == 0))
        {
            return;
        }
        Game game = room.game = new Game();
        room.countdown = false;
        List<int> deck = Deck(room).OrderBy(j => random.Next()).ToList();
        foreach (int uid in Members(room).ToList())
        {
            game.jobs[uid] = deck[game.jobs.Count];
            room.seats[uid] = room.seats[uid] / 10 * 10;
        }
        ToRoom(room, CommandID.BEGIN_GAME_NOTIFY, new BeginGameNotify());
        game.jobs.Keys.ToList().ForEach(uid => JobData(room, uid));
    }

    void JobData(Room room, int uid)
    {
        Notify(uid, CommandID.JOB_DATA_NOTIFY, new JobDataNotify { job = room.game.jobs[uid], objs = Objs(room.game, uid) });
    }

    /// <summary>
    /// What a player's role knows: a wolf the other wolves' uids, the seer "uid:camp" of each check.
    /// </summary>
    static string Objs(Game game, int uid)
    {
        if (game.jobs[uid] == (int)Job.WEREWOLF)
        {
            return string.Join(",", game.jobs.Where(x => x.Value == (int)Job.WEREWOLF && x.Key != uid).Select(x => x.Key));
        }
        return game.jobs[uid] == (int)Job.SEER ? string.Join(",", game.checks.Select(x => x.Key + ":" + x.Value)) : "";
    }

    /// <summary>
    /// The running game as a player rejoining it sees it: sitState 0 alive, 1 dead, plus 2 while away.
    /// </summary>
    GameInfo GameInfo(Room room, int uid)
    {
        Game game = room.game;
        GameInfo info = new GameInfo { processData = game.process, idiotUid = game.idiot, standUid = game.sheriff };
        if (game.jobs.ContainsKey(uid))
        {
            info.userData = new UserGameData { job = game.jobs[uid], objs = Objs(game, uid) };
        }
        info.sitState.AddRange(room.seats.OrderBy(x => x.Value).Select(x => new IntIntME
        {
            key = x.Key, value = (game.dead.ContainsKey(x.Key) ? 1 : 0) + (roles[x.Key].session == null || roles[x.Key].info.curRoomId != room.id ? 2 : 0)
        }));
        return info;
    }

    /// <summary>
    /// Answers an action (state 0, or the refusal the client shows) and relays it to those who see it. Free speech
    /// goes to the room or the team, in a game or not.
    /// </summary>
    void Exec(Session s, PlayerExecRequest r)
    {
        int uid = s.role.uid;
        PlayerExecType type = (PlayerExecType)r.type;
        PlayerExecAnswer answer = new PlayerExecAnswer { type = r.type };
        PlayerExecNotify notify = new PlayerExecNotify { type = r.type, oper = uid, uid = r.objs };
        Room room;
        Team team;
        rooms.TryGetValue(s.role.info.curRoomId, out room);
        if (type == PlayerExecType.FreeSpeechStart || type == PlayerExecType.FreeSpeechEnd)
        {
            notify.uid = uid;
            Send(s, CommandID.PLAYER_EXEC_ANSWER, answer);
            foreach (int x in room != null ? Members(room) : teams.TryGetValue(s.role.info.curTeamId, out team) ? team.members : new List<int>())
            {
                Notify(x, CommandID.PLAYER_EXEC_NOTIFY, notify);
            }
            return;
        }
        Game game = room == null ? null : room.game;
        answer.state = game == null || !game.jobs.ContainsKey(uid) ? 2 : Refusal(game, uid, type, r.objs);
        if (answer.state == 0 && (type == PlayerExecType.SelectJob && !Grab(s.role, room, r.objs)
            || type == PlayerExecType.UsingTimeCard && !Pay(s.role, "加时卡", Int(props.First(p => Str(p, "name") == "加时卡"), "price"))))
        {
            answer.state = 50;
        }
        if (answer.state != 0)
        {
            Send(s, CommandID.PLAYER_EXEC_ANSWER, answer);
            return;
        }
        game.acted.Add(uid + ":" + r.type);
        game.acts.Add(uid + " " + type + " " + r.objs);
        List<int> to = new List<int>();
        switch (type)
        {
            case PlayerExecType.YuYanJiaYanRen:
                game.checks[r.objs] = game.jobs[r.objs] == (int)Job.WEREWOLF ? 2 : 1;
                answer.ender = r.objs + ":" + game.checks[r.objs];
                break;
            case PlayerExecType.ShouWeiShouRen:
                game.guarded = r.objs;
                break;
            case PlayerExecType.LangRenShaRen:
                to.AddRange(game.jobs.Where(x => x.Value == (int)Job.WEREWOLF).Select(x => x.Key));
                break;
            case PlayerExecType.WolfTalkAgree:
            case PlayerExecType.WolfTalkKnife:
            case PlayerExecType.WolfTalkShangJing:
            case PlayerExecType.WolfTalkShengTui:
            case PlayerExecType.WolfTalkDisAgree:
                // The talker's own line is written by his client; objs is a seat number.
                to.AddRange(game.jobs.Where(x => x.Value == (int)Job.WEREWOLF && x.Key != uid).Select(x => x.Key));
                break;
            case PlayerExecType.NvWuJiuRen:
                game.antidoteUsed |= r.objs > 0;
                break;
            case PlayerExecType.NvWuDuRen:
                game.poisonUsed |= r.objs > 0;
                game.poisoned = r.objs > 0 ? r.objs : game.poisoned;
                break;
            case PlayerExecType.ShangJing:
            case PlayerExecType.TuiShui:
                game.stands[uid] = type == PlayerExecType.ShangJing ? 0 : 1;
                if (type == PlayerExecType.TuiShui)
                {
                    to.AddRange(Members(room));
                }
                break;
            case PlayerExecType.JingZhangTouPiao:
            case PlayerExecType.FangZhuTouPiao:
                game.votes[uid] = r.objs;
                break;
            case PlayerExecType.YiJiaoJingHui:
                // Not back to the giver: the notice ends pending actions, and a sheriff hunter's shot follows his pick.
                game.sheriff = r.objs;
                to.AddRange(Members(room).Where(x => x != uid));
                break;
            case PlayerExecType.LieRenDaiRen:
                game.dead[r.objs] = (int)DeadReason.Gun;
                to.AddRange(Members(room));
                break;
            case PlayerExecType.RenLang:
                game.dead[uid] = (int)DeadReason.SelfKill;
                notify.uid = uid;
                to.AddRange(Members(room));
                break;
            case PlayerExecType.UsingTimeCard:
                game.speakCountdown = Math.Max(0, game.speakCountdown - (int)(DateTime.UtcNow - game.speakStart).TotalSeconds) + 30;
                game.speakStart = DateTime.UtcNow;
                ToRoom(room, CommandID.CHANGE_PROCESS_TIME_NOFIFY, new ChangeProcessTimeNofify { type = game.speakType, countdown = game.speakCountdown });
                break;
        }
        Send(s, CommandID.PLAYER_EXEC_ANSWER, answer);
        foreach (int x in to.Where(x => roles[x].info.curRoomId == room.id))
        {
            Notify(x, CommandID.PLAYER_EXEC_NOTIFY, notify);
        }
    }

    /// <summary>
    /// The state PLAYER_EXEC_ANSWER refuses an impossible action with (RoomUI's prompts), 0 when it may go.
    /// </summary>
    int Refusal(Game game, int uid, PlayerExecType type, int objs)
    {
        OperProcessType phase = (OperProcessType)game.process.operProcess;
        bool onDeath = type == PlayerExecType.YiJiaoJingHui || type == PlayerExecType.LieRenDaiRen;
        bool named = Targeted.Contains(type) && objs != -1 && !(objs == 0 && type == PlayerExecType.YiJiaoJingHui);
        if (Phases.ContainsKey(type) ? !Phases[type].Contains(phase) : type == PlayerExecType.RenLang && game.process.dayornight != 0
            || type == PlayerExecType.UsingTimeCard && game.speaker != uid)
        {
            return 2;
        }
        if (Jobs.ContainsKey(type) && game.jobs[uid] != (int)Jobs[type]
            || (type == PlayerExecType.YiJiaoJingHui || type == PlayerExecType.PoliceDecisionTalk) && game.sheriff != uid)
        {
            return 9;
        }
        if (game.dead.ContainsKey(uid) != onDeath)
        {
            return onDeath ? 9 : 5;
        }
        if (Once.Contains(type) && game.acted.Contains(uid + ":" + (int)type))
        {
            return 6;
        }
        if (named && !game.jobs.ContainsKey(objs))
        {
            return 1;
        }
        if (named && game.dead.ContainsKey(objs))
        {
            return 4;
        }
        if (named && objs == uid && (type == PlayerExecType.YuYanJiaYanRen || type == PlayerExecType.YiJiaoJingHui))
        {
            return 7;
        }
        switch (type)
        {
            case PlayerExecType.YuYanJiaYanRen:
                return game.checks.ContainsKey(objs) ? 10 : 0;
            case PlayerExecType.ShouWeiShouRen:
                return objs == game.guarded ? 3 : 0;
            case PlayerExecType.NvWuJiuRen:
                return named && game.antidoteUsed ? 9 : 0;
            case PlayerExecType.NvWuDuRen:
                return named && game.poisonUsed ? 9 : 0;
            case PlayerExecType.TuiShui:
                return game.stands.GetValueOrDefault(uid, 1) != 0 ? 9 : 0;
            case PlayerExecType.JingZhangTouPiao:
                return game.stands.ContainsKey(uid) ? 9 : game.stands.GetValueOrDefault(objs, 1) != 0 ? 8 : 0;
            case PlayerExecType.FangZhuTouPiao:
                return uid == game.idiot ? 12 : objs == game.idiot ? 11 : 0;
            case PlayerExecType.SelectJob:
                return objs < 0 || objs >= game.cards.Count || game.grabbed.ContainsKey(objs) ? 1 : 0;
        }
        return 0;
    }

    /// <summary>
    /// The first to grab a card wins it, paying with a "<role>抢身份卡" prop or the card's diamonds (false when he
    /// cannot): he takes that role from a player who has it and gives him his own; everyone sees the card go, and
    /// the players whose role changed, and the wolves, get their JOB_DATA_NOTIFY again.
    /// </summary>
    bool Grab(Role role, Room room, int index)
    {
        Game game = room.game;
        RobJobCard card = game.cards[index];
        Job job = (Job)card.job;
        if (!Pay(role, typeof(Job).GetField(job.ToString()).GetCustomAttribute<DescriptionAttribute>().Description + "抢身份卡", card.cost))
        {
            return false;
        }
        game.grabbed[index] = role.uid;
        int other = game.jobs.FirstOrDefault(x => x.Key != role.uid && x.Value == card.job && !game.grabbed.ContainsValue(x.Key)).Key;
        if (other != 0)
        {
            game.jobs[other] = game.jobs[role.uid];
        }
        game.jobs[role.uid] = card.job;
        foreach (int uid in Members(room))
        {
            Notify(uid, CommandID.ROB_JOB_NOTIFY, new RobJobNotify { index = index, self = uid == role.uid });
        }
        game.jobs.Keys.Where(uid => uid == role.uid || uid == other || game.jobs[uid] == (int)Job.WEREWOLF).ToList().ForEach(uid => JobData(room, uid));
        return true;
    }

    /// <summary>
    /// Pays for an in-game prop: one from the bag if the role has it, else its price in diamonds.
    /// </summary>
    bool Pay(Role role, string name, int price)
    {
        PackageItemChangeData item = role.bag.Find(i => Str(Prop(i.configItemId), "name") == name);
        if (item != null)
        {
            item.finalNum--;
            if (item.finalNum == 0)
            {
                role.bag.Remove(item);
            }
            BagChange(role, PackageChangeReason.FROM_USE, Copy(item, item.finalNum == 0 ? PackageChangeType.CONSUME : PackageChangeType.MODIFY, -1));
            return true;
        }
        if (price > role.info.money)
        {
            return false;
        }
        AddMoney(role, -price);
        return true;
    }

    /// <summary>
    /// What a message the console sends to a room tells the game, before it goes out: the phase (and the night's or
    /// the vote's dead), the speaker, the sheriff and the idiot, the grab cards, the end. An empty VOTE_NOTIFY or
    /// STAND_NOTIFY gets the collected votes or stands, an END_GAME_NOTIFY without players the dealt roles, a witch
    /// phase without drug the drugs she has left, and no victim once her antidote is spent.
    /// </summary>
    void Observe(Room room, object msg)
    {
        Game game = room.game;
        if (game == null)
        {
            return;
        }
        ExecGameNotify phase = msg as ExecGameNotify;
        PlayerSpeakNotify speak = msg as PlayerSpeakNotify;
        PlayerExecNotify exec = msg as PlayerExecNotify;
        if (phase != null && phase.data != null)
        {
            ProcessData p = phase.data;
            OperProcessType type = (OperProcessType)p.operProcess;
            if (type == OperProcessType.NvWuZhiXingDongZuo && p.drug == 0)
            {
                p.drug = (game.antidoteUsed ? 0 : 1) + (game.poisonUsed ? 0 : 2);
            }
            if (type == OperProcessType.NvWuZhiXingDongZuo && game.antidoteUsed)
            {
                p.objs = null;
            }
            foreach (int uid in SkillPhases.Contains(type) && p.data != null ? p.data.deadUser : new List<int>())
            {
                game.dead.TryAdd(uid, (int)(type == OperProcessType.FangZhuJiNengShengXiao ? DeadReason.Ticket : uid == game.poisoned ? DeadReason.Poison : DeadReason.Knife));
            }
            if (VotePhases.Contains(type))
            {
                game.votes.Clear();
            }
            if (type == OperProcessType.JingXuanJingZhang)
            {
                game.stands.Clear();
            }
            game.process = p;
            game.acted.Clear();
            game.acts.Clear();
        }
        else if (speak != null)
        {
            game.speaker = speak.uid;
            game.speakType = speak.type;
            game.speakCountdown = speak.countdown;
            game.speakStart = DateTime.UtcNow;
        }
        else if (exec != null && exec.type == (int)PlayerExecType.DangXuanJingZhang)
        {
            game.sheriff = exec.uid;
        }
        else if (exec != null && exec.type == (int)PlayerExecType.BaiChiShenFenXianShi)
        {
            game.idiot = exec.oper;
        }
        else if (msg is InitRobJobNotify)
        {
            game.cards = ((InitRobJobNotify)msg).jobCards;
            game.grabbed.Clear();
        }
        else if (msg is VoteNotify && ((VoteNotify)msg).voteList.Count == 0)
        {
            ((VoteNotify)msg).voteList.AddRange(game.votes.Select(x => new IntIntME { key = x.Key, value = x.Value }));
        }
        else if (msg is StandNotify && ((StandNotify)msg).standList.Count == 0)
        {
            ((StandNotify)msg).standList.AddRange(game.stands.Select(x => new IntIntME { key = x.Key, value = x.Value }));
        }
        else if (msg is EndGameNotify)
        {
            EndGame(room, (EndGameNotify)msg);
        }
    }

    /// <summary>
    /// The end: win 0 is the good side's. The players' game counts go up; the room waits again without the players
    /// who left or went offline (the client drops their seats too).
    /// </summary>
    void EndGame(Room room, EndGameNotify end)
    {
        Game game = room.game;
        if (end.players.Count == 0)
        {
            end.players.AddRange(game.jobs.Select(x => new GamePlayer { uid = x.Key, job = x.Value, deadReason = game.dead.GetValueOrDefault(x.Key) }));
        }
        if (end.winPlayers.Count == 0)
        {
            end.winPlayers.AddRange(game.jobs.Where(x => x.Value == (int)Job.WEREWOLF == (end.win != 0)).Select(x => x.Key));
        }
        foreach (Role role in game.jobs.Keys.Select(uid => roles[uid]))
        {
            Attrib(role, AttribType.ATTRIB_TOTAL_TIMES, ++role.info.totalTimes);
            if (end.winPlayers.Contains(role.uid))
            {
                Attrib(role, AttribType.ATTRIB_TOTAL_WIN_TIMES, ++role.info.totalWinTimes);
            }
        }
        room.game = null;
        foreach (int uid in room.seats.Keys.Where(uid => roles[uid].session == null || roles[uid].info.curRoomId != room.id).ToList())
        {
            room.seats.Remove(uid);
            roles[uid].info.curRoomId = roles[uid].info.curRoomId == room.id ? 0 : roles[uid].info.curRoomId;
        }
        if (!room.seats.ContainsKey(room.master))
        {
            room.master = Members(room).FirstOrDefault();
        }
        if (room.seats.Count == 0)
        {
            rooms.Remove(room.id);
        }
    }

    /// <summary>
    /// The role dealt to a player in his room's running game (a Job value; 0 for none), for tests.
    /// </summary>
    public int JobOf(int uid)
    {
        lock (this)
        {
            Room room;
            return rooms.TryGetValue(roles[uid].info.curRoomId, out room) && room.game != null ? room.game.jobs.GetValueOrDefault(uid) : 0;
        }
    }
}
