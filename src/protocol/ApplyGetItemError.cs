/*
 * Result codes for ApplyGetItemAnswer, numbered 0 to 4 as sent.
 */
namespace protocol.v2;

public enum ApplyGetItemError
{
    APPLY_SUCCESS = 0,
    NO_ITEM = 1,
    APPLY_TIMES = 2,
    DELAY_APPLY = 3,
    ERROR_ADDRESS = 4,
}
