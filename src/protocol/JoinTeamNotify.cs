/*
 * One SynopsisPlayerInfo player with the sits integer list, as JoinTeamAnswer also carries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class JoinTeamNotify
{
    [ProtoMember(1)] public SynopsisPlayerInfo player;
    [ProtoMember(2)] public List<int> sits = new List<int>();
}
