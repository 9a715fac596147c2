/*
 * Add-friend message whose only field, tag 1, is an integer uid.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class AddFriendRequest
{
    [ProtoMember(1)] public int uid;
}
