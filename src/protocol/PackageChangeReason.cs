/*
 * Reasons for a package change. FROM_USE is 0, the value an unset field reads as.
 */
namespace protocol.v2;

public enum PackageChangeReason
{
    FROM_USE = 0,
    FROM_BUY = 1,
}
