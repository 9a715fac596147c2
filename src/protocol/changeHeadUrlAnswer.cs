/*
 * A protobuf-net reply carrying one int state.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class changeHeadUrlAnswer
{
    [ProtoMember(1)] public int state;
}
