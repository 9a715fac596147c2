/*
 * Sends the name string to search on, under tag 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class FindFriendByNameRequest
{
    [ProtoMember(1)] public string name = "";
}
