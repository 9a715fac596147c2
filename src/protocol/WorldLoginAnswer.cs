/*
 * A protobuf-net reply with an int state, an int roleId and a nowSid string.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class WorldLoginAnswer
{
    [ProtoMember(1)] public int state;
    [ProtoMember(2)] public int roleId;
    [ProtoMember(3)] public string nowSid = "";
}
