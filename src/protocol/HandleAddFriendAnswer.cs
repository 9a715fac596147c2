/*
 * Integer state plus a FriendData, which is null when absent.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class HandleAddFriendAnswer
{
    [ProtoMember(1)] public int state;
    [ProtoMember(2)] public FriendData fdata;
}
