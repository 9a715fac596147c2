/*
 * The local player's profile: identity, level, exp, money and age, the current room and team ids,
 * then play statistics and a pictures string.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class LocalPlayerInfo
{
    [ProtoMember(1)] public int uid;
    [ProtoMember(2)] public string name = "";
    [ProtoMember(3)] public int sex;
    [ProtoMember(4)] public string portrait = "";
    [ProtoMember(5)] public int level;
    [ProtoMember(6)] public int exp;
    [ProtoMember(7)] public int money;
    [ProtoMember(8)] public int age;
    [ProtoMember(9)] public int curRoomId;
    [ProtoMember(10)] public int curTeamId;
    /// <summary>
    /// Tags 11 to 24 hold the same statistics, in the same order, as FriendInfoData's tags 4 to 17,
    /// each number shifted up by seven.
    /// </summary>
    [ProtoMember(11)] public int totalTimes;
    [ProtoMember(12)] public int totalWinTimes;
    [ProtoMember(13)] public int civilianFailTimes;
    [ProtoMember(14)] public int civilianWinTimes;
    [ProtoMember(15)] public int hunterFailTimes;
    [ProtoMember(16)] public int hunterWinTimes;
    [ProtoMember(17)] public int idiotFailTimes;
    [ProtoMember(18)] public int idiotWinTimes;
    [ProtoMember(19)] public int seerFailTimes;
    [ProtoMember(20)] public int seerWinTimes;
    [ProtoMember(21)] public int sorceressFailTimes;
    [ProtoMember(22)] public int sorceressWinTimes;
    [ProtoMember(23)] public int wereWolfFailTimes;
    [ProtoMember(24)] public int wereWolfWinTimes;
    /// <summary>
    /// pictures is tag 25 here but tag 3 in FriendInfoData.
    /// </summary>
    [ProtoMember(25)] public string pictures = "";
}
