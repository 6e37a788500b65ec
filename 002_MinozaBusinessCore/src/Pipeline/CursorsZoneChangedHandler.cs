/*
 * Callback that receives the cursors' zone as IndexDepthZoneParameters.
 */
namespace Minoza.BusinessCore.Pipeline
{
    public delegate void CursorsZoneChangedHandler(IndexDepthZoneParameters cursorsZonePositions);
}
