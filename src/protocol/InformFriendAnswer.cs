/*
 * Report reply carrying only an integer state, tag 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class InformFriendAnswer
{
    [ProtoMember(1)] public int state;
}
