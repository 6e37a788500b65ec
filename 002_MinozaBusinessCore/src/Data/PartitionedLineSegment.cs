using System;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Splits a line segment into a number of evenly spaced points, both ends included, with X
    /// mapped to Scan, Y to Index and Z to Depth.
    /// </summary>
    internal sealed class PartitionedLineSegment : IPartitionedLineSegment
    {
        private readonly LineSegment _segment;

        public VolumePosition Start { get; }
        public VolumePosition End { get; }
        public int PositionCount { get; }

        public PartitionedLineSegment(LineSegment segment, int positionCount)
        {
            _segment = segment ?? throw new ArgumentNullException(nameof(segment));
            PositionCount = positionCount;
            Start = CreateVolumePosition(segment.FirstPoint.X, segment.FirstPoint.Y, segment.FirstPoint.Z);
            End = CreateVolumePosition(segment.SecondPoint.X, segment.SecondPoint.Y, segment.SecondPoint.Z);
        }

        /// <summary>
        /// Point 0 is the first point and point PositionCount - 1 the second one. Example: 11
        /// points on a segment of length 10 are 1 apart.
        /// </summary>
        public VolumePosition GetPointPosition(int pointIndex)
        {
            if (pointIndex < 0 || pointIndex >= PositionCount)
            {
                throw new ArgumentOutOfRangeException(nameof(pointIndex));
            }

            // A single point sits on the first point.
            double ratio = PositionCount > 1 ? (double)pointIndex / (PositionCount - 1) : 0;
            Point first = _segment.FirstPoint;
            Point second = _segment.SecondPoint;
            return CreateVolumePosition(
                first.X + (second.X - first.X) * ratio,
                first.Y + (second.Y - first.Y) * ratio,
                first.Z + (second.Z - first.Z) * ratio);
        }

        private static VolumePosition CreateVolumePosition(double x, double y, double z)
        {
            return new VolumePosition
            {
                Depth = (float)z,
                Index = (float)y,
                Scan = (float)x
            };
        }
    }
}
