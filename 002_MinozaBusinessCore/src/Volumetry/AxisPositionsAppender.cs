/*
 * Records each position value of a request onto its matching axis, then passes the request on.
 * Every axis is optional: an unset axis is skipped by the null-conditional call, so a value is
 * recorded only when its axis has been assigned. Each assigned axis gains one entry per call to
 * Process.
 */
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.FocalLaws;

namespace Minoza.BusinessCore.Volumetry
{
    internal class AxisPositionsAppender : PositionProcessor
    {
        public ResetableAxis AngleCorrectedDepthAxis { get; set; }
        public ResetableAxis AngleCorrectedSurfaceAxis { get; set; }
        public ResetableAxis HalfPathDistanceAxis { get; set; }
        public ResetableAxis SoundPathTimeAxis { get; set; }

        public ResetableAxis VolumeDepthAxis { get; set; }
        public ResetableAxis VolumeIndexAxis { get; set; }
        public ResetableAxis VolumeScanAxis { get; set; }
        public override void Process(ref PositionProcessRequest request)
        {
            SoundPathTimeAxis?.Append(request.Positions.SoundPathTime);
            HalfPathDistanceAxis?.Append(request.Positions.HalfPathDistance);
            AngleCorrectedDepthAxis?.Append(request.Positions.AngleCorrectedDepth);
            AngleCorrectedSurfaceAxis?.Append(request.Positions.AngleCorrectedSurface);
            VolumeDepthAxis?.Append(request.Positions.VolumeDepth);
            VolumeIndexAxis?.Append(request.Positions.VolumeIndex);
            VolumeScanAxis?.Append(request.Positions.VolumeScan);
            CallNext(ref request);        
        }
    }
}
