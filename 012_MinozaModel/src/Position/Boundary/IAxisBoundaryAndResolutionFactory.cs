/*
 * Builds boundary and resolution pairs; only the scan axis is declared.
 */
namespace Minoza.Model.Position.Boundary
{
    internal interface IAxisBoundaryAndResolutionFactory
    {
        IAxisBoundaryAndResolution CreateForScanAxis();
    }
}
