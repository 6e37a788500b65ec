/*
 * Lists the projections of a total focusing method view: end, top or side.
 */
namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public enum TotalFocusingMethodProjectionType
    {
        End = 0,
        Top = 1,
        Side = 2,
    }
}
