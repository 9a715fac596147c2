/*
 * A protobuf-net message with a player uid, a type and a countdown.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class PlayerSpeakNotify
{
    [ProtoMember(1)] public int uid;
    [ProtoMember(2)] public int type;
    [ProtoMember(3)] public int countdown;
}
