/*
 * Traces a beam from an entry point, given skew and refraction angles in radians, a half path
 * length in meters and a minimum segment count. Returns the legs as line segments.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;


namespace Minoza.BusinessCore.Specimen
{
    public interface ISpecimenRaytracer
    {
        IReadOnlyList<LineSegment> CalculateBeamLegs(Point entryPoint, double beamSkewAngleInRadians,
            double refractionAngleInRadians, double totalSegmentHalfPathLengthInMeter, uint minimumSegmentQuantity);
    }
}
