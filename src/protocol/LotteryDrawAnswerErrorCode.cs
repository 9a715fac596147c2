/*
 * Draw reply codes. Zero is the protobuf default, so an unset code reads as _SUCCESS.
 */
namespace protocol.v2;

public enum LotteryDrawAnswerErrorCode
{
    _SUCCESS = 0,
    LOTTERY_DRAW_EC_NO_RES = 1,
}
