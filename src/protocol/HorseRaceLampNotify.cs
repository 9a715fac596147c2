/*
 * A content string plus showType, a list of HorseRaceLampShowType values that can hold both places
 * at once.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class HorseRaceLampNotify
{
    [ProtoMember(1)] public string content = "";
    [ProtoMember(2)] public List<HorseRaceLampShowType> showType = new List<HorseRaceLampShowType>();
}
