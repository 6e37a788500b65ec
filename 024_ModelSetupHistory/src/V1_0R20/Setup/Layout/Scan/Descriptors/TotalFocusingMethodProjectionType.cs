/*
 * Three projection views numbered 0 to 2, and End is the zero default.
 */
namespace ModelSetupHistory.V1_0R20.Setup.Layout.Scan.Descriptors
{
    public enum TotalFocusingMethodProjectionType

    {

        End = 0,

        Top = 1,

        Side = 2,
    }
}
