/*
 * Scan data kind, either amplitude or position, and Amplitude is the zero default.
 */
namespace ModelSetupHistory.V1_0R21.Setup.Layout.Scan.Descriptors
{
    public enum DataType

    {

        Amplitude = 0,

        Position = 1,
    }
}
