/*
 * Sends one code string under tag 1, empty when unset.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ExchangeRequest
{
    [ProtoMember(1)] public string code = "";
}
