/*
 * Holds one BuyItemsError; an unset field reads as 0, BUY_SUCCESS.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class BuyItemsAnswer
{
    [ProtoMember(1)] public BuyItemsError errorBuyItems;
}
