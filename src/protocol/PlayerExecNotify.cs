/*
 * A protobuf-net message of three ints: type, oper and uid.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class PlayerExecNotify
{
    [ProtoMember(1)] public int type;
    [ProtoMember(2)] public int oper;
    [ProtoMember(3)] public int uid;
}
