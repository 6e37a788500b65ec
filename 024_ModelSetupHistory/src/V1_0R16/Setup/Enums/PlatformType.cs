/*
 * Platform identifiers with explicit hexadecimal values, where Unknown is 0.
 */
namespace ModelSetupHistory.V1_0R16.Setup.Enums
{
    public enum PlatformType
    {
        Unknown = 0,
        MX2 = 0x04C,
        MX3 = 0x0A8
    }
}
