// Stands in for the game's world server: friend lists, friend requests, following a friend, reports and online changes.
using System.Collections.Generic;
using System.Linq;
using protocol.v2;

public partial class GameServer
{
    /// <summary>
    /// Reports already made, as "reporter:reported:room".
    /// </summary>
    readonly HashSet<string> reports = new HashSet<string>();

    void InitFriends()
    {
        On(CommandID.GET_FRIENDS_REQUEST, s =>
        {
            GetFriendsAnswer answer = new GetFriendsAnswer();
            answer.friends.AddRange(s.role.friends.Select(uid => FriendData(roles[uid])));
            Send(s, CommandID.GET_FRIENDS_ANSWER, answer);
        });
        On(CommandID.GET_APPLY_FRIENDS_REQUEST, s =>
        {
            GetApplyFriendsAnswer answer = new GetApplyFriendsAnswer();
            answer.friends.AddRange(s.role.applies.Select(uid => FriendData(roles[uid])));
            Send(s, CommandID.GET_APPLY_FRIENDS_ANSWER, answer);
        });
        On<AddFriendRequest>(CommandID.ADD_FRIEND_REQUEST, AddFriend);
        On<HandleAddFriendRequest>(CommandID.HANDLE_ADDFRIEND_REQUEST, HandleAddFriend);
        On<DeleteFriendRequest>(CommandID.DELETE_FRIEND_REQUEST, (s, r) =>
        {
            Role other;
            bool ok = s.role.friends.Remove(r.uid) && roles.TryGetValue(r.uid, out other) && other.friends.Remove(s.role.uid);
            Send(s, CommandID.DELETE_FRIEND_ANSWER, new DeleteFriendAnswer { uid = r.uid, state = ok ? 0 : 1 });
            if (ok)
            {
                Notify(r.uid, CommandID.DELETE_FRIEND_NOTIFY, new DeleteFriendNotify { uid = s.role.uid });
            }
        });
        On<FollowFriendRequest>(CommandID.FOLLOW_FRIEND_REQUEST, Follow);
        // Reporting oneself, or the same player twice from one room, is refused; the client shows nothing for it.
        On<InformFriendRequest>(CommandID.INFORM_FRIEND_REQUEST, (s, r) =>
        {
            bool ok = r.playerID != s.role.uid && roles.ContainsKey(r.playerID) && reports.Add(s.role.uid + ":" + r.playerID + ":" + s.role.info.curRoomId);
            Send(s, CommandID.INFORM_FRIEND_ANSWER, new InformFriendAnswer { state = ok ? 0 : 1 });
        });
    }

    /// <summary>
    /// A request to oneself, to an unknown player or to a friend fails; the target is told while online.
    /// </summary>
    void AddFriend(Session s, AddFriendRequest r)
    {
        Role target;
        bool ok = r.uid != s.role.uid && roles.TryGetValue(r.uid, out target) && !s.role.friends.Contains(r.uid);
        Send(s, CommandID.ADD_FRIEND_ANSWER, new AddFriendAnswer { state = ok ? 0 : 1 });
        if (ok && !roles[r.uid].applies.Contains(s.role.uid))
        {
            roles[r.uid].applies.Add(s.role.uid);
            Notify(r.uid, CommandID.ADD_FRIEND_NOTIFY, new AddFriendNotify { fdata = FriendData(s.role) });
        }
    }

    /// <summary>
    /// ender 0 agrees, 1 refuses. A refusal gets no answer: the client adds the answer's player to its friends on
    /// any answer of state 0, and has already dropped the request from its list.
    /// </summary>
    void HandleAddFriend(Session s, HandleAddFriendRequest r)
    {
        if (!s.role.applies.Remove(r.uid))
        {
            Send(s, CommandID.HANDLE_ADDFRIEND_ANSWER, new HandleAddFriendAnswer { state = 1 });
            return;
        }
        Role requester = roles[r.uid];
        if (r.ender == 0 && !s.role.friends.Contains(r.uid))
        {
            s.role.friends.Add(r.uid);
            requester.friends.Add(s.role.uid);
        }
        if (r.ender == 0)
        {
            Send(s, CommandID.HANDLE_ADDFRIEND_ANSWER, new HandleAddFriendAnswer { state = 0, fdata = FriendData(requester) });
        }
        Notify(r.uid, CommandID.HANDLE_ADDFRIEND_NOTIFY, new HandleAddFriendNotify { ender = r.ender, fdata = FriendData(s.role) });
    }

    /// <summary>
    /// Puts the player into the friend's room, or else the friend's team. The client has already switched to the
    /// friend's world server.
    /// </summary>
    void Follow(Session s, FollowFriendRequest r)
    {
        Role friend;
        Room room = null;
        Team team = null;
        bool ok = s.role.friends.Contains(r.uid) && roles.TryGetValue(r.uid, out friend) && friend.session != null
            && (rooms.TryGetValue(friend.info.curRoomId, out room) && CanEnter(s.role, room) == 0 || teams.TryGetValue(friend.info.curTeamId, out team));
        Send(s, CommandID.FOLLOW_FRIEND_ANSWER, new FollowFriendAnswer { state = ok ? 0 : 1 });
        if (ok && room != null)
        {
            EnterRoom(s.role, room);
        }
        else if (ok)
        {
            JoinTeam(s, team.id);
        }
    }

    void TellFriends(Role role)
    {
        foreach (int uid in role.friends)
        {
            Notify(uid, CommandID.PLAYER_ONLINE_CHANGE_NOTIFY, new PlayerOnlineChangeNotify { uid = role.uid, nowSid = role.sid });
        }
    }

    partial void RoleOnline(Session s)
    {
        TellFriends(s.role);
    }

    partial void RoleOffline(Session s)
    {
        TellFriends(s.role);
        Dropped(s.role);
    }
}
