/*
 * Names the friend to follow by a single uid integer.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class FollowFriendRequest
{
    [ProtoMember(1)] public int uid;
}
