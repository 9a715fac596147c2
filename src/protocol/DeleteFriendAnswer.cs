/*
 * Holds a uid alongside an integer state code.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class DeleteFriendAnswer
{
    [ProtoMember(1)] public int uid;
    [ProtoMember(2)] public int state;
}
