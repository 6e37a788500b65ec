/*
 * Handlers for a changed scan–index zone and for a changed index–depth cursor zone.
 */
namespace Minoza.BusinessCore.Pipeline
{
    public delegate void ScanIndexZoneChangedHandler(ScanIndexZoneParameters cScanZonePositions);
    public delegate void CursorsZoneChangedHandler(IndexDepthZoneParameters cursorsZonePositions);
}
