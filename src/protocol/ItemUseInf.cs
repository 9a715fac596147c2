/*
 * An item_id with a use_time held as a 64-bit long.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ItemUseInf
{
    [ProtoMember(1)] public int item_id;
    [ProtoMember(2)] public long use_time;
}
