/*
 * A protobuf-net login message with user, password, ssoType and channelType strings, a long time
 * and an encrypt string.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class LoginRequest
{
    [ProtoMember(1)] public string user = "";
    [ProtoMember(2)] public string password = "";
    [ProtoMember(3)] public string ssoType = "";
    [ProtoMember(4)] public string channelType = "";
    [ProtoMember(5)] public long time;
    [ProtoMember(6)] public string encrypt = "";
}
