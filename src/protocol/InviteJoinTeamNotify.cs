/*
 * A SynopsisPlayerInfo and the teamId integer, tags 1 and 2.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class InviteJoinTeamNotify
{
    [ProtoMember(1)] public SynopsisPlayerInfo player;
    [ProtoMember(2)] public int teamId;
}
