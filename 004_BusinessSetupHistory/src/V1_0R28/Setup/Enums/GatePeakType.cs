/*
 * Which peak a gate takes: the highest one or the first.
 */
namespace BusinessSetupHistory.V1_0R28.Setup.Enums
{
    public enum GatePeakType { Highest, First }
}
