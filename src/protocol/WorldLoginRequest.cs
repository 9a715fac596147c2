/*
 * A protobuf-net message carrying a single sessionId string.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class WorldLoginRequest
{
    [ProtoMember(1)] public string sessionId = "";
}
