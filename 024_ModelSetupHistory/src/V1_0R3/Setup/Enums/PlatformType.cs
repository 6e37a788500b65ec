/*
 * Platform identifiers with explicit values; Unknown is zero, the unset default.
 */
namespace ModelSetupHistory.V1_0R3.Setup.Enums
{
    public enum PlatformType
    {
        Unknown = 0,
        MX2 = 0x04C,
        MX3 = 0x0A8
    }
}
