/*
 * Sends one clientSetting string, the same field name that EnterWorldAnswer returns.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ClientSettingSaveRequest
{
    [ProtoMember(1)] public string clientSetting = "";
}
