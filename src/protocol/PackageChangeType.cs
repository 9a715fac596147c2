/*
 * Kinds of item change. GAIN is 0, so an unset changeType reads as GAIN.
 */
namespace protocol.v2;

public enum PackageChangeType
{
    GAIN = 0,
    MODIFY = 1,
    CONSUME = 2,
    EXPIRED = 3,
}
