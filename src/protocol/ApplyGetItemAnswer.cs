/*
 * Holds one ApplyGetItemError code; an unset field reads as 0, APPLY_SUCCESS.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ApplyGetItemAnswer
{
    [ProtoMember(1)] public ApplyGetItemError error;
}
