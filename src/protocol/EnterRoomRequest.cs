/*
 * Asks to enter the room identified by one roomId integer.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class EnterRoomRequest
{
    [ProtoMember(1)] public int roomId;
}
