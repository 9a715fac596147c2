/*
 * Carries an ender integer and a FriendData record, tags 1 and 2.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class HandleAddFriendNotify
{
    [ProtoMember(1)] public int ender;
    [ProtoMember(2)] public FriendData fdata;
}
