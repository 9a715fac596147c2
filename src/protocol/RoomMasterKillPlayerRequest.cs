/*
 * A protobuf-net message naming two player ids, masterPid and killedPid.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class RoomMasterKillPlayerRequest
{
    [ProtoMember(1)] public int masterPid;
    [ProtoMember(2)] public int killedPid;
}
