/*
 * A protobuf-net message with user, password and ssoType strings, each empty by default.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class RegisterRequest
{
    [ProtoMember(1)] public string user = "";
    [ProtoMember(2)] public string password = "";
    [ProtoMember(3)] public string ssoType = "";
}
