/*
 * A protobuf-net message naming one player by uid.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class PlayerEndSpeakNotify
{
    [ProtoMember(1)] public int uid;
}
