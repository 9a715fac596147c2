/*
 * A protobuf-net message holding a voteList of IntIntME entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class VoteNotify
{
    [ProtoMember(1)] public List<IntIntME> voteList = new List<IntIntME>();
}
