/*
 * Holds handleUid and ender integers, tags 1 and 2.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class HandleInviteJoinTeamNotify
{
    [ProtoMember(1)] public int handleUid;
    [ProtoMember(2)] public int ender;
}
