/*
 * Pushes one FriendData record under tag 1, null when the field is absent.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class AddFriendNotify
{
    [ProtoMember(1)] public FriendData fdata;
}
