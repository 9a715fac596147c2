/*
 * Invites by a single uid integer, tag 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class InviteJoinTeamRequest
{
    [ProtoMember(1)] public int uid;
}
