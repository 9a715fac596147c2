/*
 * Register result codes. SUCCESS is 0, the value an unset field reads as.
 */
namespace protocol.v2;

public enum RegisterError
{
    SUCCESS = 0,
    LOGINID = 1,
    VERIFY = 2,
}
