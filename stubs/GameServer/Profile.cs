// Stands in for the game's world server: names, heads, albums, players' profiles and the ranking.
using System.Linq;
using protocol.v2;

public partial class GameServer
{
    void InitProfile()
    {
        On<ChangeNameRequest>(CommandID.CHANGE_NAME_REQUET, ChangeName);
        On<changeHeadUrlRequest>(CommandID.CHANGE_HEAD_URL_REQUEST, (s, r) =>
        {
            if (!string.IsNullOrEmpty(r.head))
            {
                s.role.info.portrait = r.head;
            }
            Send(s, CommandID.CHANGE_HEAD_URL_ANSWER, new changeHeadUrlAnswer { state = string.IsNullOrEmpty(r.head) ? 1 : 0 });
        });
        On<ChangePicturesRequest>(CommandID.CHANGE_PICTURES_REQUET, (s, r) =>
        {
            s.role.info.pictures = r.picture ?? "";
            Send(s, CommandID.CHANGE_PICTURES_ANSWER, new ChangePicturesAnswer { state = 0 });
        });
        On<GetFriendDataRequest>(CommandID.GET_FRIEND_DATA_REQUEST, (s, r) =>
        {
            Role role;
            if (roles.TryGetValue(r.id, out role))
            {
                Send(s, CommandID.GET_FRIEND_DATA_ANSWER, new GetFriendDataAnswer { fdata = Profile(role) });
            }
        });
        On<FindFriendByNameRequest>(CommandID.FIND_FRIEND_BY_NAME_REQUEST, (s, r) =>
        {
            FindFriendByNameAnswer answer = new FindFriendByNameAnswer();
            answer.friends.AddRange(roles.Values.Where(x => x != s.role && !string.IsNullOrEmpty(r.name) && x.info.name.Contains(r.name)).Select(FriendData));
            Send(s, CommandID.FIND_FRIEND_BY_NAME_ANSWER, answer);
        });
        // The level ranking: highest level first, then most experience.
        On<GetTopRequest>(CommandID.GET_TOP_REQUEST, (s, r) =>
        {
            GetTopAnswer answer = new GetTopAnswer { type = r.type };
            answer.rankItems.AddRange(roles.Values.Select(x => x.info).OrderByDescending(p => p.level).ThenByDescending(p => p.exp).ThenBy(p => p.uid).Take(50)
                .Select(p => new RankItem { uid = p.uid, name = p.name, portrait = p.portrait, level = p.level, totalTimes = p.totalTimes, totalWinTimes = p.totalWinTimes }));
            Send(s, CommandID.GET_TOP_ANSWER, answer);
        });
    }

    /// <summary>
    /// A name is 1 to 10 characters and nobody else's; on failure the answer carries the current name.
    /// </summary>
    void ChangeName(Session s, ChangeNameRequest r)
    {
        bool ok = !string.IsNullOrEmpty(r.name) && r.name.Length <= 10 && !roles.Values.Any(x => x != s.role && x.info.name == r.name);
        if (ok)
        {
            s.role.info.name = r.name;
        }
        Send(s, CommandID.CHANGE_NAME_ANSWER, new ChangeNameAnswer { state = ok ? 0 : 1, name = s.role.info.name });
    }

    /// <summary>
    /// A player as friend lists show one; nowSid is the world server the player is on, "" when offline.
    /// </summary>
    public FriendData FriendData(Role role)
    {
        LocalPlayerInfo p = role.info;
        return new FriendData { uid = p.uid, name = p.name, nowSid = role.sid, level = p.level, age = p.age, sex = p.sex, portrait = p.portrait };
    }

    FriendInfoData Profile(Role role)
    {
        LocalPlayerInfo p = role.info;
        return new FriendInfoData
        {
            friends = FriendData(role), age = p.age, pictures = role.info.pictures, totalTimes = p.totalTimes, totalWinTimes = p.totalWinTimes,
            civilianFailTimes = p.civilianFailTimes, civilianWinTimes = p.civilianWinTimes, hunterFailTimes = p.hunterFailTimes,
            hunterWinTimes = p.hunterWinTimes, idiotFailTimes = p.idiotFailTimes, idiotWinTimes = p.idiotWinTimes,
            seerFailTimes = p.seerFailTimes, seerWinTimes = p.seerWinTimes, sorceressFailTimes = p.sorceressFailTimes,
            sorceressWinTimes = p.sorceressWinTimes, wereWolfFailTimes = p.wereWolfFailTimes, wereWolfWinTimes = p.wereWolfWinTimes
        };
    }
}
