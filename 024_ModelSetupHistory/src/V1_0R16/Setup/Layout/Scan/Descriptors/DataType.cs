/*
 * Scan data kinds, where Amplitude is 0 and Position is 1 implicitly.
 */
namespace ModelSetupHistory.V1_0R16.Setup.Layout.Scan.Descriptors
{
    public enum DataType
    {
        Amplitude,
        Position,
    }
}
