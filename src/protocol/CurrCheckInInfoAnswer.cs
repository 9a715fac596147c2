/*
 * Reports a gotReward flag and a day number, tags 1 and 2.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class CurrCheckInInfoAnswer
{
    [ProtoMember(1)] public bool gotReward;
    [ProtoMember(2)] public int day;
}
