/*
 * Wraps one FriendInfoData record, null when the field is missing.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class GetFriendDataAnswer
{
    [ProtoMember(1)] public FriendInfoData fdata;
}
