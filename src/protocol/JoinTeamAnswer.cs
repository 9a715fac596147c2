/*
 * Join result of integer state, teamId, a sits integer list, the SynopsisPlayerInfo players and
 * the CreateTeamType; both lists default to empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class JoinTeamAnswer
{
    [ProtoMember(1)] public int state;
    [ProtoMember(2)] public int teamId;
    [ProtoMember(3)] public List<int> sits = new List<int>();
    [ProtoMember(4)] public List<SynopsisPlayerInfo> players = new List<SynopsisPlayerInfo>();
    [ProtoMember(5)] public CreateTeamType teamType;
}
