/*
 * A protobuf-net message of three ints: index, job and cost.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class RobJobCard
{
    [ProtoMember(1)] public int index;
    [ProtoMember(2)] public int job;
    [ProtoMember(3)] public int cost;
}
