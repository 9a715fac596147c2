/*
 * Reply with an ExchangeErrorCode and a gold amount; code 0 is SUCCEES.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ExchangeAnswer
{
    [ProtoMember(1)] public ExchangeErrorCode errorCode;
    [ProtoMember(2)] public int gold;
}
