/*
 * A protobuf-net message holding a standList of IntIntME entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class StandNotify
{
    [ProtoMember(1)] public List<IntIntME> standList = new List<IntIntME>();
}
