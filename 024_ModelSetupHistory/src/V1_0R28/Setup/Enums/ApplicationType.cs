/*
 * Application kinds with explicit, non-consecutive values, where Unknown is zero.
 */
namespace ModelSetupHistory.V1_0R28.Setup.Enums
{
    public enum ApplicationType

    {

        Unknown = 0,

        MXU = 21,
    }
}
