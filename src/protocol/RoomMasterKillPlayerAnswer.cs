/*
 * A protobuf-net reply carrying a single int state.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class RoomMasterKillPlayerAnswer
{
    [ProtoMember(1)] public int state;
}
