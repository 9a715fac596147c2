/*
 * Carries isShowExit as an integer, not a bool, under tag 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class EnterAlgorithmNotify
{
    [ProtoMember(1)] public int isShowExit;
}
