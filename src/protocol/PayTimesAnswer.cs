/*
 * A protobuf-net message with a list of id and times pairs.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class PayTimesAnswer
{
    [ProtoMember(1)] public List<PayTimesAnswerItem> payTimes = new List<PayTimesAnswerItem>();
}
