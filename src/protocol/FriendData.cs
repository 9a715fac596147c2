/*
 * Friend summary of uid, name, nowSid, level, age, sex and portrait; its three strings default to
 * empty, not null.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class FriendData
{
    [ProtoMember(1)] public int uid;
    [ProtoMember(2)] public string name = "";
    [ProtoMember(3)] public string nowSid = "";
    [ProtoMember(4)] public int level;
    [ProtoMember(5)] public int age;
    [ProtoMember(6)] public int sex;
    [ProtoMember(7)] public string portrait = "";
}
