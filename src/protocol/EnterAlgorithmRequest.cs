/*
 * Sends a CreateTeamType roomType; a value of zero would read as Error.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class EnterAlgorithmRequest
{
    [ProtoMember(1)] public CreateTeamType roomType;
}
