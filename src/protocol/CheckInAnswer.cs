/*
 * Check-in reply with a succ flag and a gold amount.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class CheckInAnswer
{
    [ProtoMember(1)] public bool succ;
    [ProtoMember(2)] public int gold;
}
