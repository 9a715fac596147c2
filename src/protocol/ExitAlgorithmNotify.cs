/*
 * Carries a teamId and a sits list of plain integers.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ExitAlgorithmNotify
{
    [ProtoMember(1)] public int teamId;
    [ProtoMember(2)] public List<int> sits = new List<int>();
}
