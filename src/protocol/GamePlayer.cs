/*
 * Per-player entry of EndGameNotify, holding uid, job and deadReason integers.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class GamePlayer
{
    [ProtoMember(1)] public int uid;
    [ProtoMember(2)] public int job;
    [ProtoMember(3)] public int deadReason;
}
