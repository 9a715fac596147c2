/*
 * Holds one RoomInfo under tag 1; an unset field leaves it null.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class GetRoomInfoAnswer
{
    [ProtoMember(1)] public RoomInfo room;
}
