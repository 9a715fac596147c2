/*
 * Result codes returned in ExchangeAnswer.errorCode, numbered 0 to 4.
 */
namespace protocol.v2;

public enum ExchangeErrorCode
{
    SUCCEES = 0,
    ProductionDate = 1,
    BeExchanged = 2,
    InvalidCode = 3,
    Reuse = 4,
}
