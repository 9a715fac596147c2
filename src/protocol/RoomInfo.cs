/*
 * A protobuf-net room snapshot. The nested base and game info stay null when absent, and the roles
 * and sitMap lists start empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class RoomInfo
{
    [ProtoMember(1)] public BaseRoomInfo baseInfo;
    [ProtoMember(2)] public GameInfo gameInfo;
    [ProtoMember(3)] public List<RemotePlayerInfo> roles = new List<RemotePlayerInfo>();
    [ProtoMember(4)] public List<IntIntME> sitMap = new List<IntIntME>();
}
