/*
 * Overwrites each position request's volume depth, index and scan from one fixed line segment,
 * appends the three values to any axes supplied, then hands the request to the next processor.
 */
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Data;
using System;
using UltrasoundFoundation.Data;
using Positions = Minoza.BusinessCore.Data.Positions;

namespace Minoza.BusinessCore.Volumetry
{
    internal class TotalFocusingMethodVolumePositionCorrector : PositionProcessor
    {
        private readonly LineSegment _leg;
        private readonly int _pointQtyPerLeg;
        private Axis _scanAxis;
        private Axis _indexAxis;
        private Axis _depthAxis;

        public TotalFocusingMethodVolumePositionCorrector(LineSegment leg, int pointQtyPerLeg)
        {
            if (leg is null)
                throw new ArgumentNullException("Leg is null");

            _leg = leg;
            _pointQtyPerLeg = pointQtyPerLeg;
        }

        /// <summary>
        /// Each axis is optional; when an axis is null, or this method is never called before
        /// Process, no values are recorded for it.
        /// </summary>
        public void AppendPositionsToAxes(Axis depthAxis, Axis indexAxis, Axis scanAxis)
        {
            _depthAxis = depthAxis;
            _indexAxis = indexAxis;
            _scanAxis = scanAxis;
        }

        public override void Process(ref PositionProcessRequest request)
        {
            Positions positions = request.Positions;
            positions.VolumeDepth = GetDepth(_leg, request.Positions.SoundPathTime);
            positions.VolumeIndex = GetIndex(_leg);
            positions.VolumeScan = GetScan(_leg);

            // Assigned back to the request so the next processor sees the corrected positions.
            request.Positions = positions;

            _depthAxis?.Append(positions.VolumeDepth);
            _indexAxis?.Append(positions.VolumeIndex);
            _scanAxis?.Append(positions.VolumeScan);

            CallNext(ref request);
        }

        /// <summary>
        /// Points are spread evenly along the leg with spacing Length / (pointQtyPerLeg - 1),
        /// offset by FirstPoint.Z. With length 10, 11 points, index 3 and Z 2, the depth is 1 * 3 +
        /// 2 = 5. Process passes SoundPathTime as the index.
        /// </summary>
        private float GetDepth(LineSegment leg, float pointIndex)
        {
            return (float)((leg.Length / (_pointQtyPerLeg - 1)) * pointIndex + leg.FirstPoint.Z);
        }

        /// <summary>
        /// Index and scan come only from the leg's first point, so every request gets the same
        /// values.
        /// </summary>
        private float GetIndex(LineSegment leg)
        {
            return (float)leg.FirstPoint.Y;
        }

        private float GetScan(LineSegment leg)
        {
            return (float)leg.FirstPoint.X;
        }
    }
}
