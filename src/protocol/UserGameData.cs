/*
 * A protobuf-net message with an int job and an objs string.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class UserGameData
{
    [ProtoMember(1)] public int job;
    [ProtoMember(2)] public string objs = "";
}
