/*
 * Purchase message with item_id and item_num integers, tags 1 and 2.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class BuyItemsRequest
{
    [ProtoMember(1)] public int item_id;
    [ProtoMember(2)] public int item_num;
}
