/*
 * Seven named values with no explicit numbers, so they run 0 to 6.
 */
namespace LorreNix.Debugger
{
    public enum DebugType
    {
        AWAKE,
        START,
        EVENT,
        ACTION,
        IA,
        PLATFORM,
        DEBUG
    }
}
