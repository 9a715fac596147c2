namespace protocol.v2;

// The names of one table size share its seat count: the code compares the same mode with each family.
public enum CreateTeamType
{
    Error = 0,
    DeFaultMode = 1,
    CTT_DOUBLE = 2,
    CreateTeamType_PVPMatch = 3,
    PRIMARY = 6,
    Six = 6,
    SixPlayer = 6,
    RoomType_Six = 6,
    BaoChengMode = 6,
    MIDDLE = 9,
    Nine = 9,
    NinePlayer = 9,
    RoomType_Nine = 9,
    LanZiMode = 9,
    HIGH = 12,
    Twelve = 12,
    TwelvePlayer = 12,
    RoomType_Twelve = 12,
    ShiErRenMode = 12,
}
