/*
 * Platform kinds with explicit values; Unknown, 0, is the default.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    public enum PlatformType
    {
        Unknown = 0,
        MX2 = 76,
        MX3 = 168,
    }
}
