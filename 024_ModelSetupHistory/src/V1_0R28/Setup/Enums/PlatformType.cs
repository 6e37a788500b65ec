/*
 * Platform kinds with explicit, widely spaced values, where Unknown is zero.
 */
namespace ModelSetupHistory.V1_0R28.Setup.Enums
{
    public enum PlatformType

    {

        Unknown = 0,

        MX2 = 76,

        MX3 = 168,
    }
}
