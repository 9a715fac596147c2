/*
 * World-entry reply: a waiting flag and queue index, a failure reason, the LocalPlayerInfo and the
 * clientSetting string.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class EnterWorldAnswer
{
    [ProtoMember(1)] public bool isWaiting;
    [ProtoMember(2)] public int waitingIndex;
    [ProtoMember(3)] public string failureReason = "";
    [ProtoMember(4)] public LocalPlayerInfo player;
    [ProtoMember(5)] public string clientSetting = "";
}
