/*
 * A protobuf-net message with an index and a bool self flag.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class RobJobNotify
{
    [ProtoMember(1)] public int index;
    [ProtoMember(2)] public bool self;
}
