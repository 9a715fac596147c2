/*
 * A protobuf-net login reply with an int state, a session id, the game user, a test-account flag
 * and an extra parameter.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class LoginAnswer
{
    [ProtoMember(1)] public int state;
    [ProtoMember(2)] public string sessionId = "";
    [ProtoMember(3)] public string gameUser = "";
    [ProtoMember(4)] public bool isTestAccounts;
    [ProtoMember(5)] public string extParameter = "";
}
