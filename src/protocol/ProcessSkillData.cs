/*
 * A protobuf-net message with a deadUser list of ints and a hasSkill int.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ProcessSkillData
{
    [ProtoMember(1)] public List<int> deadUser = new List<int>();
    [ProtoMember(2)] public int hasSkill;
}
