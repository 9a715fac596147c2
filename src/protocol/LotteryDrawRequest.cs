/*
 * A protobuf-net message asking for a draw, with its times count.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class LotteryDrawRequest
{
    [ProtoMember(1)] public int times;
}
