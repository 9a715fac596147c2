/*
 * A protobuf-net reply with an int state, an int type and an ender string.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class PlayerExecAnswer
{
    [ProtoMember(1)] public int state;
    [ProtoMember(2)] public int type;
    [ProtoMember(3)] public string ender = "";
}
