/*
 * Three projection planes, End, Top and Side, valued 0 to 2.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    public enum TotalFocusingMethodProjectionType

    {

        End = 0,

        Top = 1,

        Side = 2,
    }
}
