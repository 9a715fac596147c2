/*
 * A protobuf-net ranking entry: uid, name, portrait, level, total times and total win times.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class RankItem
{
    [ProtoMember(1)] public int uid;
    [ProtoMember(2)] public string name = "";
    [ProtoMember(3)] public string portrait = "";
    [ProtoMember(4)] public int level;
    [ProtoMember(5)] public int totalTimes;
    [ProtoMember(6)] public int totalWinTimes;
}
