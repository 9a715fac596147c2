/*
 * A protobuf-net message carrying one long value, now.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class SystemTimeNotify
{
    [ProtoMember(1)] public long now;
}
