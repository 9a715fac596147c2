/*
 * A uid plus a sits integer list, the list shaped as in ExitAlgorithmNotify.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ExitTeamNotify
{
    [ProtoMember(1)] public int uid;
    [ProtoMember(2)] public List<int> sits = new List<int>();
}
