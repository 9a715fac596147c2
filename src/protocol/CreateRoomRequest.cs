/*
 * Room settings sent on creation: roomType is a CreateTeamType, jobs is a plain integer list, and
 * the strings default to empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class CreateRoomRequest
{
    [ProtoMember(1)] public string name = "";
    [ProtoMember(2)] public bool isShow;
    [ProtoMember(3)] public CreateTeamType roomType;
    [ProtoMember(4)] public int speakTime;
    [ProtoMember(5)] public List<int> jobs = new List<int>();
    [ProtoMember(6)] public string password = "";
}
