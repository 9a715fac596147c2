/*
 * Push message naming one uid under tag 1, with nothing else.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class DeleteFriendNotify
{
    [ProtoMember(1)] public int uid;
}
