/*
 * Chooses which peak a gate uses, and Highest at zero is the default.
 */
namespace ModelSetupHistory.V1_0R22.Setup.Enums
{
    public enum GatePeakType

    {

        Highest = 0,

        First = 1,
    }
}
