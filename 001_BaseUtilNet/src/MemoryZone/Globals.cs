/*
 * Process-wide flag, on by default, enabling MemoryZone's overlap check when copying arrays.
 */
namespace BaseUtil.Net.MemoryZone
{
    public static class Globals
    {
        public static bool EnableFullRuntimeCheck = true;
    }
}
