/*
 * Countdown kinds. Start is 0, which is what an unset cdType reads as.
 */
namespace protocol.v2;

public enum StartGameCdType
{
    Start = 0,
    Cancel = 1,
}
