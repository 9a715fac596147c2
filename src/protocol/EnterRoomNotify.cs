/*
 * One RemotePlayerInfo role plus sitMap, a list of IntIntME pairs.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class EnterRoomNotify
{
    [ProtoMember(1)] public RemotePlayerInfo role;
    [ProtoMember(2)] public List<IntIntME> sitMap = new List<IntIntME>();
}
