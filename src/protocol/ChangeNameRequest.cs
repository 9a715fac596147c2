/*
 * Carries the requested name as its single string, tag 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ChangeNameRequest
{
    [ProtoMember(1)] public string name = "";
}
