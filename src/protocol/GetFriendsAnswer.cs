/*
 * The friend list as FriendData entries, empty when none arrive.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class GetFriendsAnswer
{
    [ProtoMember(1)] public List<FriendData> friends = new List<FriendData>();
}
