/*
 * Team-exit reply with one integer state under tag 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ExitTeamAnswer
{
    [ProtoMember(1)] public int state;
}
