/*
 * A protobuf-net message of two ints, objs and type.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class PlayerExecRequest
{
    [ProtoMember(1)] public int objs;
    [ProtoMember(2)] public int type;
}
