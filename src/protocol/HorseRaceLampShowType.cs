/*
 * Where a lamp message shows: 0 in the room, 1 in the hall.
 */
namespace protocol.v2;

public enum HorseRaceLampShowType
{
    INROOM = 0,
    INHALL = 1,
}
