using System;
using System.Collections.Generic;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Data;

namespace Minoza.BusinessCore.Volumetry
{
    /// <summary>
    /// Chain step that places the sample on the beam legs inside a pipe and gives its position in
    /// the pipe's own terms: the position along the pipe axis, the arc length along the outer
    /// surface measured from the top line, and the depth below the outer surface.
    /// </summary>
    internal sealed class PipeVolumeCorrector : PositionProcessor
    {
        private readonly IReadOnlyList<LineSegment> _legs;
        private readonly double _centroidX;
        private readonly double _centroidY;
        private readonly double _centroidZ;
        private readonly double _outerRadius;
        private readonly bool _isAxisAlongX;

        public PipeVolumeCorrector(IReadOnlyList<LineSegment> legs, Specimen.Specimen pipeSpecimen)
        {
            _legs = legs;
            CylindricalSurface outerSurface = pipeSpecimen.GetPipeOuterCylindricalSurface();
            _centroidX = outerSurface.Centroid.X;
            _centroidY = outerSurface.Centroid.Y;
            _centroidZ = outerSurface.Centroid.Z;
            _outerRadius = outerSurface.Radius;
            // An axially scanned pipe lies along X, a circumferentially scanned one along Y.
            _isAxisAlongX = Math.Abs(outerSurface.Axis.X) >= Math.Abs(outerSurface.Axis.Y);
        }

        public override void Process(ref PositionProcessRequest request)
        {
            Positions positions = request.Positions;
            Vector sample = VolumeCorrector.VectorToSample(positions.HalfPathDistance, out int legIndex, _legs);
            if (ReferenceEquals(sample, null))
            {
                // A distance past the last leg cannot be placed, so the sample is dropped.
                request.PointIsValid = false;
                return;
            }

            // Measured upward, toward the top line of the pipe.
            double deltaZ = _centroidZ - sample.Z;
            if (_isAxisAlongX)
            {
                double deltaY = sample.Y - _centroidY;
                positions.VolumeScan = (float)sample.X;
                positions.VolumeIndex = (float)(_centroidY + Math.Atan2(deltaY, deltaZ) * _outerRadius);
                positions.VolumeDepth = (float)(_outerRadius - Math.Sqrt(deltaY * deltaY + deltaZ * deltaZ));
            }
            else
            {
                double deltaX = sample.X - _centroidX;
                positions.VolumeScan = (float)(_centroidX + Math.Atan2(deltaX, deltaZ) * _outerRadius);
                positions.VolumeIndex = (float)sample.Y;
                positions.VolumeDepth = (float)(_outerRadius - Math.Sqrt(deltaX * deltaX + deltaZ * deltaZ));
            }

            request.Positions = positions;
            request.LegIndex = legIndex;
            CallNext(ref request);
        }
    }
}
