/*
 * Asks by an integer named id, not uid as elsewhere.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class GetFriendDataRequest
{
    [ProtoMember(1)] public int id;
}
