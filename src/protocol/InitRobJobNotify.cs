/*
 * Carries a list of RobJobCard entries, empty when none are sent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class InitRobJobNotify
{
    [ProtoMember(1)] public List<RobJobCard> jobCards = new List<RobJobCard>();
}
