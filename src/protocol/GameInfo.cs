/*
 * Game snapshot of ProcessData, idiotUid, standUid and UserGameData; sitState, a list of IntIntME
 * pairs, is the only list and defaults to empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class GameInfo
{
    [ProtoMember(1)] public ProcessData processData;
    [ProtoMember(2)] public int idiotUid;
    [ProtoMember(3)] public int standUid;
    [ProtoMember(4)] public UserGameData userData;
    [ProtoMember(5)] public List<IntIntME> sitState = new List<IntIntME>();
}
