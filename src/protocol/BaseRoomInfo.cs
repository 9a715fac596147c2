/*
 * Room summary fields plus jobs, a list of IntIntME key-value pairs that stays empty, not null,
 * when none arrive.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class BaseRoomInfo
{
    [ProtoMember(1)] public int roomId;
    [ProtoMember(2)] public int roomType;
    [ProtoMember(3)] public int process;
    [ProtoMember(4)] public int masterPid;
    [ProtoMember(5)] public string name = "";
    [ProtoMember(6)] public int sit;
    [ProtoMember(7)] public List<IntIntME> jobs = new List<IntIntME>();
}
