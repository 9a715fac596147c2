/*
 * Report with two player ids, an InformReason and a free-text otherReason string that is empty by
 * default.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class InformFriendRequest
{
    [ProtoMember(1)] public int playerID;
    [ProtoMember(2)] public int whistleblowerID;
    [ProtoMember(3)] public InformReason reasonInform;
    [ProtoMember(4)] public string otherReason = "";
}
