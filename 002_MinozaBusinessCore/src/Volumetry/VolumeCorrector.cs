using System.Collections.Generic;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Data;

namespace Minoza.BusinessCore.Volumetry
{
    /// <summary>
    /// Chain step that places the sample on the beam legs: the half-path distance is walked along
    /// the legs from the entry point, and the point reached gives the volume scan (X), index (Y)
    /// and depth (Z).
    /// </summary>
    internal class VolumeCorrector : PositionProcessor
    {
        private readonly IReadOnlyList<LineSegment> _legs;
        private readonly float _refractedAngle;

        public VolumeCorrector(IReadOnlyList<LineSegment> legs, float refractedAngle)
        {
            _legs = legs;
            _refractedAngle = refractedAngle;
        }

        public override void Process(ref PositionProcessRequest request)
        {
            Positions positions = request.Positions;
            Vector sample = CalculateVectorToSample(positions.HalfPathDistance, out int legIndex);
            if (ReferenceEquals(sample, null))
            {
                // A distance past the last leg cannot be placed, so the sample is dropped.
                request.PointIsValid = false;
                return;
            }

            positions.VolumeScan = (float)sample.X;
            positions.VolumeIndex = (float)sample.Y;
            positions.VolumeDepth = (float)sample.Z;
            positions.VolumeAngle = _refractedAngle;
            request.Positions = positions;
            request.LegIndex = legIndex;
            CallNext(ref request);
        }

        /// <summary>
        /// Volume depth, scan and index of the point at the given half-path distance; all three
        /// are NaN when the distance runs past the last leg.
        /// </summary>
        public void CalculatePositions(float distance, out float depth, out float scan, out float index)
        {
            Vector sample = CalculateVectorToSample(distance, out _);
            if (ReferenceEquals(sample, null))
            {
                depth = scan = index = float.NaN;
                return;
            }

            depth = (float)sample.Z;
            scan = (float)sample.X;
            index = (float)sample.Y;
        }

        protected virtual Vector CalculateVectorToSample(float distance, out int legIndex)
        {
            return VectorToSample(distance, out legIndex, _legs);
        }

        /// <summary>
        /// Position, from the origin, of the point reached after the given distance along the
        /// legs, and the index of the leg it lies on. A negative distance lies before the entry
        /// point, on the first leg's line. Returns null, with leg index -1, past the last leg.
        /// Example: legs of 10 and 15 and a distance of 12 give the point 2 into the second leg.
        /// </summary>
        public static Vector VectorToSample(float distance, out int legIndex, IReadOnlyList<LineSegment> legs)
        {
            double remaining = distance;
            for (legIndex = 0; legIndex < legs.Count; legIndex++)
            {
                LineSegment leg = legs[legIndex];
                double length = leg.Length;
                if (remaining <= length)
                {
                    double ratio = length > 0 ? remaining / length : 0;
                    Point first = leg.FirstPoint;
                    Point second = leg.SecondPoint;
                    return new Vector(
                        first.X + (second.X - first.X) * ratio,
                        first.Y + (second.Y - first.Y) * ratio,
                        first.Z + (second.Z - first.Z) * ratio);
                }
                remaining -= length;
            }

            legIndex = -1;
            return null;
        }
    }
}
