/*
 * Scan descriptor data kind: amplitude or position; Amplitude is default.
 */
namespace ModelSetupHistory.V1_0R3.Setup.Layout.Scan.Descriptors
{
    public enum DataType
    {
        Amplitude,
        Position,
    }
}
