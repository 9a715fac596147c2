/*
 * Purchase result codes used by BuyItemsAnswer, numbered 0 through 3.
 */
namespace protocol.v2;

public enum BuyItemsError
{
    BUY_SUCCESS = 0,
    NO_ITEM = 1,
    NO_DIAMOND = 2,
    INVALID_ITEM_NUM = 3,
}
