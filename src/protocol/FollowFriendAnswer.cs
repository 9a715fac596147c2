/*
 * Reply to a follow request, holding one integer state.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class FollowFriendAnswer
{
    [ProtoMember(1)] public int state;
}
