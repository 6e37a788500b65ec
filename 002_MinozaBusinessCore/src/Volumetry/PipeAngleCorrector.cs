/*
 * Converts a sample's half-path distance into an angle-corrected surface position and depth on a
 * pipe, as one link in a position-processing chain. The constructor fixes the entry point (start
 * of the first leg), the outer cylinder's centroid and the centroid-to-entry vector in the Y-Z
 * plane. For each request, Process measures the arc on the outer surface between the entry point
 * and the sample, and the depth along the refracted angle. It then forwards the request to the
 * next processor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Specimen;
using Minoza.BusinessCore.Utils;
using VolumetryCLI;
namespace Minoza.BusinessCore.Volumetry
{
    internal sealed class PipeAngleCorrector : PositionProcessor, IDisposable
    {
        private readonly IReadOnlyList<LineSegment> _legs;
        private readonly Specimen.Specimen _specimen;
        private readonly Point _entryPoint;
        private readonly CylindricalSurface _outerSurface;
        private readonly Point _centroid;
        private readonly Vector _vectorCentroidToEntryPoint;
        private readonly bool _shouldApplySkewCorrection;
        private readonly float _skewAngleCorrection;
        private readonly double _refractedAngle;

        public PipeAngleCorrector(IReadOnlyList<LineSegment> legs, Specimen.Specimen specimen, float skewAngle, bool shouldApplySkewCorrection, double refractedAngle)
        {
            _legs = legs;
            _specimen = specimen;
            _shouldApplySkewCorrection = shouldApplySkewCorrection;
            // First on an empty leg list throws, so at least one leg is required.
            _entryPoint = _legs.First().FirstPoint;
            _outerSurface = _specimen.GetPipeOuterCylindricalSurface();
            _centroid = _outerSurface.Centroid;
            _vectorCentroidToEntryPoint = new Vector(0, _entryPoint.Y - _centroid.Y, _entryPoint.Z - _centroid.Z);
            // Sign factor for the surface arc: -1 for a 270 skew, otherwise 1.
            _skewAngleCorrection = SkewUtils.IsSkew270(skewAngle) ? -1 : 1;
            _refractedAngle = refractedAngle;
        }

        /// <summary>
        /// Releases the geometry objects built or fetched in the constructor; the legs and specimen
        /// are not disposed here.
        /// </summary>
        public void Dispose()
        {
            _entryPoint.Dispose();
            _outerSurface.Dispose();
            _centroid.Dispose();
            _vectorCentroidToEntryPoint.Dispose();
        }

        public override void Process(ref PositionProcessRequest request)
        {
            Positions positions = request.Positions;
            float distance = positions.HalfPathDistance;
            positions.AngleCorrectedSurface = CalculateSurface(distance);
            positions.AngleCorrectedDepth = CalculateDepth(distance);
            request.Positions = positions;
            CallNext(ref request);
        }

        private float CalculateSurface(float distance)
        {
            Vector vectorEntryPointToSample = CalculateVectorToSample(distance);
            Vector vectorCentroidToSample = GetVectorCentroidToSample(vectorEntryPointToSample);
            double angularMeasure = _vectorCentroidToEntryPoint.AngleBetween(vectorCentroidToSample).Radians;
            // Arc length is angle times radius, e.g. 0.1 rad on a radius of 100 gives 10, negated
            // when the skew factor is active and equals -1.
            return (float)(angularMeasure * _outerSurface.Radius) * GetSkewAngleSurfaceCorrection();
        }

        private float CalculateDepth(float distance)
        {
            // Depth is the distance scaled by the cosine of the refracted angle, which is given in
            // degrees, e.g. 50 at 60 degrees gives 25.
            return distance * (float)Math.Cos(AngleConversion.ConvertDegreesToRadians(_refractedAngle));
        }

        private float GetSkewAngleSurfaceCorrection()
        {
            // Without skew correction the arc keeps its positive sign.
            if (!_shouldApplySkewCorrection)
                return 1;
            return _skewAngleCorrection;
        }
         
        private Vector GetVectorCentroidToSample(Vector vectorEntryPointToSample)
        {
            return new Vector(0, vectorEntryPointToSample.Y - _centroid.Y, vectorEntryPointToSample.Z - _centroid.Z);
        }

        private Vector CalculateVectorToSample(float distance)
        {
            return VolumeCorrector.VectorToSample(distance, out _, _legs);
        }
    }
}
