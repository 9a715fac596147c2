/*
 * A protobuf-net message pairing a player uid with a nowSid string.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class PlayerOnlineChangeNotify
{
    [ProtoMember(1)] public int uid;
    [ProtoMember(2)] public string nowSid = "";
}
