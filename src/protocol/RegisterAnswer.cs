/*
 * A protobuf-net message holding only a RegisterError, whose 0 value is SUCCESS.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class RegisterAnswer
{
    [ProtoMember(1)] public RegisterError registerError;
}
