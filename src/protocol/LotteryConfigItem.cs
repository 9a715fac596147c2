/*
 * A protobuf-net message holding one lottery item id, as field 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class LotteryConfigItem
{
    [ProtoMember(1)] public int itemId;
}
