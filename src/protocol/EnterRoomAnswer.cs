/*
 * Reply with an integer state and the room's CreateTeamType.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class EnterRoomAnswer
{
    [ProtoMember(1)] public int state;
    [ProtoMember(2)] public CreateTeamType roomType;
}
