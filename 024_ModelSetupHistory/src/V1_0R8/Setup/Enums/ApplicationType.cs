/*
 * Application kinds with explicit integer values; Unknown, 0, is the default.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    public enum ApplicationType
    {
        Unknown = 0,
        MXU = 21,
    }
}
