/// <summary>
/// These values are codes, not counts: SIX_PLAYER is 1, NINE_PLAYER is 2, TWELVE_PLAYER is 3.
/// </summary>
public enum PLAY_TYPE
{
    NULL_PLAYER = 0,
    SIX_PLAYER = 1,
    NINE_PLAYER = 2,
    TWELVE_PLAYER = 3,
}
