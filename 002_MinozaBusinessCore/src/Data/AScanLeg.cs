/*
 * Wraps an accessor that describes one beam leg, turning the leg's segment end points into volume
 * positions and mapping leg-relative point indexes onto the accessor's absolute point indexes.
 * Start, End and RefractedAngle are fixed at construction, while SkewAngle and PositionCount are
 * read through the accessor on every access.
 */
using System;
using BaseUtil.Net.MemoryZone;
using Minoza.Model.Data;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    ///  Leg (path) a ultrasound beam goes through.
    /// </summary>
    internal partial class AScanLeg : IAScanLeg, IPositionAccessor<VolumePosition>
    {
        public VolumePosition Start { get; }
        public VolumePosition End { get; }
        public double RefractedAngle { get; }
        public double SkewAngle => _ascanAccessor.SkewAngle;
        public int PositionCount => _ascanAccessor.LegPointIndexes.Count;

        private readonly IAScanAccessor _ascanAccessor;

        public AScanLeg(IAScanAccessor ascanAccessor)
        {
            _ascanAccessor = ascanAccessor;

            FoundationCLI.Geometry3D.LineSegment leg = _ascanAccessor.Leg;

            Start = CreateVolumePosition(leg.FirstPoint);
            End = CreateVolumePosition(leg.SecondPoint);

            // When the leg does not go down, 90 is added to the accessor's angle; for example, 30
            // becomes 120, while a downward leg keeps 30.
            RefractedAngle = (_ascanAccessor.IsGoingDown)
                ? _ascanAccessor.RefractedAngle
                : _ascanAccessor.RefractedAngle + 90;
        }

        public VolumePosition GetPointPosition(int pointIndex)
        {
            if (pointIndex < 0 || pointIndex >= PositionCount)
            {
                throw new ArgumentOutOfRangeException();
            }

            // Point 0 of the leg maps to the accessor's first leg index; with LegPointIndexes
            // starting at 40, pointIndex 3 reads position 43.
            int realIndex = pointIndex + _ascanAccessor.LegPointIndexes.First;
            Positions normalizedPosition = _ascanAccessor.GetPositionAt(realIndex);
            return PositionsConverter.ToVolumeCorrectedPosition(normalizedPosition);
        }

        private static VolumePosition CreateVolumePosition(FoundationCLI.Geometry3D.Point point)
        {
            // Geometry X, Y and Z map to Scan, Index and Depth, and each is narrowed from double
            // to float.
            return new VolumePosition
            {
                Depth = (float)point.Z,
                Index = (float)point.Y,
                Scan = (float)point.X
            };
        }
    }
}
