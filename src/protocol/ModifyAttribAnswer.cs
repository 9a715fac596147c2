/*
 * A protobuf-net message carrying a uid, an AttribType and a long value.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ModifyAttribAnswer
{
    [ProtoMember(1)] public int uid;
    [ProtoMember(2)] public AttribType type;
    [ProtoMember(3)] public long data;
}
