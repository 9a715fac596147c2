/*
 * A protobuf-net message describing another player: uid, name, sex, portrait, level, and total and
 * winning times.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class RemotePlayerInfo
{
    [ProtoMember(1)] public int uid;
    [ProtoMember(2)] public string name = "";
    [ProtoMember(3)] public int sex;
    [ProtoMember(4)] public string portrait = "";
    [ProtoMember(5)] public int level;
    [ProtoMember(6)] public int totalTimes;
    [ProtoMember(7)] public int totalWinTimes;
}
