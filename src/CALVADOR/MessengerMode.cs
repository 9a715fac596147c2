/*
 * Two messenger modes, 0 and 1, saying whether a listener is required.
 */
namespace CALVADOR
{
    public enum MessengerMode
    {
        DONT_REQUIRE_LISTENER = 0,
        REQUIRE_LISTENER      = 1,
    }
}
