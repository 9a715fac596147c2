/*
 * Sends ender, teamId and iUid integers, tags 1 to 3.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class HandleInviteJoinTeamRequest
{
    [ProtoMember(1)] public int ender;
    [ProtoMember(2)] public int teamId;
    [ProtoMember(3)] public int iUid;
}
