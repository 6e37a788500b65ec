/*
 * Data kind for a scan descriptor: Amplitude (0) or Position (1).
 */
namespace ModelSetupHistory.V1_0R25.Setup.Layout.Scan.Descriptors
{
    public enum DataType

    {

        Amplitude = 0,

        Position = 1,
    }
}
