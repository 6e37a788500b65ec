/*
 * Which peak a gate takes: Highest is 0, First is 1.
 */
namespace BusinessSetupHistory.V1_0R24.Setup.Enums
{
    public enum GatePeakType { Highest, First }
}
