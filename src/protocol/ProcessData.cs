/*
 * A protobuf-net game-process message: five ints, an objs string, and a nested ProcessSkillData
 * that stays null when the field is absent.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ProcessData
{
    [ProtoMember(1)] public int operProcess;
    [ProtoMember(2)] public int countdown;
    [ProtoMember(3)] public int dayornight;
    [ProtoMember(4)] public int day;
    [ProtoMember(5)] public int drug;
    [ProtoMember(6)] public string objs = "";
    [ProtoMember(7)] public ProcessSkillData data;
}
