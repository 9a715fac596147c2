/*
 * Reply carrying only a teamId integer under tag 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class CreateTeamAnswer
{
    [ProtoMember(1)] public int teamId;
}
