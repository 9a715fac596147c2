/*
 * Detailed friend record built around the FriendData in tag 1, which stays null when the field is
 * absent.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class FriendInfoData
{
    [ProtoMember(1)] public FriendData friends;
    [ProtoMember(2)] public int age;
    [ProtoMember(3)] public string pictures = "";
    /// <summary>
    /// Overall totals sit in tags 4 and 5, then one fail-and-win pair per role in tags 6 to 17, in
    /// the same order LocalPlayerInfo uses.
    /// </summary>
    [ProtoMember(4)] public int totalTimes;
    [ProtoMember(5)] public int totalWinTimes;
    [ProtoMember(6)] public int civilianFailTimes;
    [ProtoMember(7)] public int civilianWinTimes;
    [ProtoMember(8)] public int hunterFailTimes;
    [ProtoMember(9)] public int hunterWinTimes;
    [ProtoMember(10)] public int idiotFailTimes;
    [ProtoMember(11)] public int idiotWinTimes;
    [ProtoMember(12)] public int seerFailTimes;
    [ProtoMember(13)] public int seerWinTimes;
    [ProtoMember(14)] public int sorceressFailTimes;
    [ProtoMember(15)] public int sorceressWinTimes;
    [ProtoMember(16)] public int wereWolfFailTimes;
    [ProtoMember(17)] public int wereWolfWinTimes;
}
