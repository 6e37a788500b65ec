/*
 * Application kinds with explicit values; an unset field defaults to 0, which is Unknown.
 */
namespace ModelSetupHistory.V1_0R16.Setup.Enums
{
    public enum ApplicationType
    {
        Unknown = 0,
        MXU = 0x00000015
    }
}
