/*
 * Deletion message with one uid field, the same layout as DeleteFriendNotify.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class DeleteFriendRequest
{
    [ProtoMember(1)] public int uid;
}
