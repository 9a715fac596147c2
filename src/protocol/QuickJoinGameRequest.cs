/*
 * A protobuf-net message carrying a uid and a CreateTeamType roomType.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class QuickJoinGameRequest
{
    [ProtoMember(1)] public int uid;
    [ProtoMember(2)] public CreateTeamType roomType;
}
