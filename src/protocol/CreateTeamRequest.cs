/*
 * Asks for a team of one CreateTeamType; an unset field reads as Error.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class CreateTeamRequest
{
    [ProtoMember(1)] public CreateTeamType teamType;
}
