/*
 * Reply to an add-friend request; tag 1 holds an integer state.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class AddFriendAnswer
{
    [ProtoMember(1)] public int state;
}
