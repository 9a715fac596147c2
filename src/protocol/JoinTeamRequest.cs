/*
 * Asks to join by one teamId integer, tag 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class JoinTeamRequest
{
    [ProtoMember(1)] public int teamId;
}
